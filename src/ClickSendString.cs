/*
 * On click, sends the target either buttonPressed with myString or setCar with myInt, chosen by
 * useString.
 */
using UnityEngine;

public class ClickSendString : MonoBehaviour
{
    public GameObject targetObject;
    public string myString = "btn_blah";
    public int myInt = 0;
    public bool useString = true;

    public void OnClick()
    {
        if (useString)
        {
            targetObject.SendMessage("buttonPressed", myString);
        }else{
            targetObject.SendMessage("setCar", myInt);
        }
    }
}
