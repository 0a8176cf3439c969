/*
 * Keeps a static list of CObject instances and calls Tick on each one every LateUpdate, after
 * recording the player's X and Z once CObject.goodToGo is set. Entries that Unity reports as null,
 * such as destroyed objects, are dropped during that pass, and registerObject refuses duplicates.
 */
using UnityEngine;
using System.Collections.Generic;
public class CObjectManager : MonoBehaviour
{
    public static List<CObject> objects = new List<CObject>();
    public static float lastPlayerX = 0.0f;
    public static float lastPlayerZ = 0.0f;
    private static int frameCount = 0;
    public static CObjectManager self;
    // Use this for initialization
    private void Start()
    {
        if (self != null)
        {
            Debug.Log("Duplicate CObjectManager instance...");
        }
        self = this;
    }

    // Update is called once per frame
    public void LateUpdate()
    {
        if (CObject.goodToGo)
        {
            lastPlayerX = Motorcycle_Controller.playerCar._thisTransform.position.x;
            lastPlayerZ = Motorcycle_Controller.playerCar._thisTransform.position.z;
        }
        // Walking backwards lets RemoveAt drop an entry without shifting the ones still to be
        // visited.
        for (int i = objects.Count - 1; i >= 0; i--)
        {
			if(objects[i] == null) {
				objects.RemoveAt(i);
				continue;
			}
            objects[i].Tick();
        }
    }

    public static void registerObject(CObject inObject)
    {
        if (objects.Contains(inObject))
        {
            Debug.Log("Duplicate object registration : " + inObject);
            return;
        }
        objects.Add(inObject);
    }
}
