/*
 * Runs the garage screen. setCar replaces the turntable preview with an instance of the chosen
 * vehicle prefab and sets the play, buy and status controls from the car's unlock state; Update
 * animates the button carousel, the turntable, the preview's pose and the garage camera.
 * buttonPressed turns "prev", "next", "back_normal" and "playCar" into car changes or level loads.
 * currentCarID indexes both dragButtons and availableVehicles, so the two lists must line up.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarDisplay : MonoBehaviour {
	public Moo_Purchase mooPurchase;

    public static int currentCarID;
    public static int lastCarID;

	/// <summary>
	/// When false, locked cars show txt_locked instead of the buy button, and the info label gets
	/// no buy hint.
	/// </summary>
	static bool enableBilling = true;

	public static int autoLoadCarID = -1;
	

	public List<int> carIDs;
	public List<string> carStrings;
	public List<UISprite> carSprites;
	
	public GameObject btn_play;
	public GameObject btn_buy;
	
	public UILabel txt_bought;
	public UILabel txt_unlocked;
	public UILabel txt_locked;
	
	public ClickSendString	buyButtonString;
	public UILabel infoLabel;


	public Transform spawnPoint;
	public Transform turntable;
    GameObject previewCar;
    Rigidbody cachedRigidBody;
	Motorcycle_Controller cachedController;
    public UICenterOnChild centerComponent;
    public List<GameObject> dragButtons;

    public float selectedButtonScale = 1.1f;
	public float adjacentButtonScale = 1;
    public float middleButtonScale = 0.9f;
	
	public float outerButtonScale = 0.8f;
	public float buttonScaleSpeed = 2;
    public List<GameObject> availableVehicles = new List<GameObject>();

	
	// Use this for initialization
	public void Start () {
		currentCarID = GameManager.cachedVehicleID;
        // autoLoadCarID is consumed once and reset to -1, so later visits fall back to the cached
        // vehicle.
        if (autoLoadCarID != -1)
        {
            currentCarID = autoLoadCarID;
            autoLoadCarID = -1;
        }
	}

	float turntableAngle;
	float turntableTarg;
	bool tweeningTurntable;
	
	// Update is called once per frame

    public void Update()
    {
        // Nothing animates until setCar has created a preview, which also fills cachedRigidBody
        // and cachedController.
        if (previewCar != null)
        {

            for (int i = 0; i < dragButtons.Count; i++)
            {
                //	Skip destroyed buttons
                if (dragButtons[i] == null) continue;

                float oldScale = dragButtons[i].transform.localScale.x;
                // Scale depends on distance from the selected index: 0 is selected, 1 adjacent, 2
                // middle, anything else outer, e.g. with car 3 selected, button 6 eases toward
                // 0.8.
                float targ = outerButtonScale;
                if (i == currentCarID)
                {
                    targ = selectedButtonScale;
                }
                if (i == currentCarID + 1 || i == currentCarID - 1)
                {
                    targ = adjacentButtonScale;
                }
                if (i == currentCarID + 2 || i == currentCarID - 2)
                {
                    targ = middleButtonScale;
                }
				// Moves a buttonScaleSpeed * deltaTime share of the gap each frame and skips the
				// write once approximately at the target.
				oldScale += (targ - oldScale) * Time.deltaTime * buttonScaleSpeed;
                if (!Mathf.Approximately(oldScale, targ))
                {
                    dragButtons[i].transform.localScale = Vector3.one * oldScale;
                }
            }

            //	Update the physics object rotation
            cachedRigidBody.transform.rotation = spawnPoint.transform.rotation;

			//	Handle turntable movements
			if(tweeningTurntable) {
				// Drops a full turn when the angle leads the target by more than 180 degrees, e.g.
				// 370 against 0 becomes 10, so it eases 10 degrees instead of 370.
				if(turntableAngle - turntableTarg > 180){
					turntableAngle -= 360;
					Debug.Log("Twist!");
				}
				turntableAngle += (turntableTarg - turntableAngle) * Time.deltaTime * 4.28f;
				// Within one degree the tween ends and the turntable spins steadily at 4.28
				// degrees per second.
				if(Mathf.Abs(turntableAngle - turntableTarg) < 1){
					tweeningTurntable = false;
				}
			}
			
			if(!tweeningTurntable) {
				turntableAngle += 4.28f * Time.deltaTime;
			}
			turntable.transform.localEulerAngles = Vector3.up * turntableAngle;



            // The preview and its first child are pinned to the spawn point each frame, leaving
            // only the child's local height free.
            previewCar.transform.position = spawnPoint.position;
            previewCar.transform.GetChild(0).transform.localPosition = new Vector3(0, previewCar.transform.GetChild(0).transform.localPosition.y, 0);
            previewCar.transform.GetChild(0).transform.localEulerAngles = Vector3.zero;

            //	Update camera position
            Vector3 offset = GarageCamera.self.transform.position - cachedRigidBody.transform.position;
            // Flattening the offset keeps the camera's horizontal bearing around the car, while
            // distance and height come from the controller's garage settings.
            offset.y = 0;
            float magnitude = offset.magnitude;
            float idealMagnitude = cachedController._garageCameraDistance;
            magnitude += (idealMagnitude - magnitude) * Time.deltaTime;
            GarageCamera.self.transform.position = cachedRigidBody.transform.position
                                                    + offset.normalized * idealMagnitude
                                                    + Vector3.up * cachedController._garageCameraHeight;

            //	Update camera rotation
            Quaternion targetRot = GarageCamera.self.transform.rotation;
            // LookAt only computes the facing rotation; the previous rotation is restored and then
            // blended a 4 * deltaTime share toward it, smoothing the turn.
            GarageCamera.self.transform.LookAt(spawnPoint);
            Quaternion	lookRot = GarageCamera.self.transform.rotation;
            GarageCamera.self.transform.rotation = targetRot;
            GarageCamera.self.transform.rotation = Quaternion.Lerp(targetRot, lookRot, Time.deltaTime * 4);
        }
    }
	
	//这个方法是用来切换汽车
	public void setCar(int inCar)
	{
		mooPurchase.setPanel(mooPurchase.sub_cars);
		
		//	Destroy any current object
		if(previewCar != null)
		{
			// The old preview is removed at once, so only one exists before the new one is
			// created.
			DestroyImmediate(previewCar);
		}

		//	Create the new preview car
		currentCarID = inCar;
		centerComponent.CenterOn(dragButtons[currentCarID].transform);
        previewCar = (GameObject)GameObject.Instantiate(availableVehicles[currentCarID]);
		previewCar.transform.parent = null;
		previewCar.transform.position = spawnPoint.position;
		
		previewCar.transform.localScale = Vector3.one;
        previewCar.transform.rotation = spawnPoint.transform.rotation;
		previewCar.transform.parent = spawnPoint.transform.parent;
		
		// The CarDestroy component is removed before the preview is activated below.
		DestroyImmediate(previewCar.GetComponent<CarDestroy>());
		
		//	Enable the preview object;
		previewCar.gameObject.SetActive(true);
		cachedController = previewCar.GetComponentInChildren<Motorcycle_Controller>();
		
		cachedRigidBody = previewCar.GetComponentInChildren<Rigidbody>();
        // With X and Z frozen the preview body can still move vertically, while Update fixes its
        // rotation.
        cachedRigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

        var unlocked = Instructor.carUnlocked(currentCarID);
        var bought = false;

        buyButtonString.myString = "ty";
        infoLabel.text = Instructor.getErrorForCar(currentCarID);
        if (unlocked || bought)
        {
            btn_play.gameObject.SetActive(true);
        }else{
			btn_play.gameObject.SetActive(false);
		}
		
        // Car 0 shows neither the buy button nor status text; other cars show the buy button only
        // when locked with billing enabled.
        if (currentCarID == 0) {
            btn_buy.gameObject.SetActive(false);
            txt_bought.gameObject.SetActive(false);
            txt_unlocked.gameObject.SetActive(false);
            txt_locked.gameObject.SetActive(false);
        }
		else if (bought)
		{
			btn_buy.gameObject.SetActive(false);
			txt_unlocked.gameObject.SetActive(false);
			txt_bought.gameObject.SetActive(true);
			txt_locked.gameObject.SetActive(false);
            infoLabel.text = TT.green("Unlocked!");
		}
		else if (unlocked)
		{
			btn_buy.gameObject.SetActive(false);
			txt_unlocked.gameObject.SetActive(false);
			txt_bought.gameObject.SetActive(false);
			txt_locked.gameObject.SetActive(false);
            infoLabel.text = TT.green("Unlocked!");
		}else{
            txt_locked.gameObject.SetActive(!enableBilling);
			btn_buy.gameObject.SetActive(enableBilling);
			txt_unlocked.gameObject.SetActive(false);
			txt_bought.gameObject.SetActive(false);
            if(enableBilling)
			    infoLabel.text += "\n(Or buy now!)";
		}
		
		tweeningTurntable = true;
    }



	public void buttonPressed(string inString)
	{
		if(inString == "prev" || inString == "next")
		{
			int targ = currentCarID + 1;
			if(inString == "prev")
			{
				targ -= 2;
			}
			
			// Wraps at both ends: with 5 buttons, next from 4 gives 5 and wraps to 0, and prev
			// from 0 gives -1 and wraps to 4.
			if(targ >= dragButtons.Count)
			{
				targ = 0;
			}
			if(targ < 0)
			{
				targ = dragButtons.Count - 1;
			}
			
			
			
				setCar(targ);
		}
		
		if(inString == "back_normal"){
			Application.LoadLevel(0);
		}
		
		if(inString == "playCar"){
			// The menu is skipped once and the shown car is played.
			GameManager.cachedVehicleID = currentCarID;
			PlayerPrefs.SetInt("from_garage", 1);
			Application.LoadLevel(0);
		}
	}
}
