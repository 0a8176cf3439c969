/*
 * Turns a click on a menu object into one action chosen by its screenName string: loading a level
 * through tik.Instance, toggling screens and cameras, opening a store page, resuming from the
 * pre-close window or quitting. Level buttons also run ads() when their tik.ll entry is still
 * false, and several cases reset banners on the IAS_Manager found on the object named
 * AdmobAdAgent.
 */
using UnityEngine;
using System;

public class MenuControl : MonoBehaviour {
	
	/// <summary>
	/// Selects the switch case in OnMouseUp; a value that matches no case only logs a message.
	/// </summary>
	public string screenName;
	public AudioClip hoverAudio;
	/// <summary>
	/// camera_enable, camera_disable, screen_enable and screen_disable are used only by the act,
	/// deact and next cases.
	/// </summary>
	public Camera camera_enable;
	public Camera camera_disable;
	public GameObject screen_enable;
	public GameObject screen_disable;
	private string moreGamesURL = "https://play.google.com/store/apps/developer?id=Example+Studio";
	private string curGameURL = "https://play.google.com/store/apps/details?id=com.example.FlyingCarSimulator3D";
	
	private void Start () {
		// An object named EXPLORE always acts as the explore button, replacing whatever screenName
		// was set in the Inspector.
		if(gameObject.name=="EXPLORE")
			screenName="explore";
	}
	
	/// <summary>
	/// Shows an interstitial, resets both banner sets on the AdmobAdAgent's IAS_Manager, then hides
	/// the banner, in that order.
	/// </summary>
	void ads(){
		AdControllerTop.showInterstitial(false);
		GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetMainBanners();
		GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetBackscreenBanners();
		AdControllerTop.hideBanner();
	}
	
	/// <summary>
	/// Unity calls this when the mouse is released after a press that began on this object's
	/// collider or GUI element; the whole action is picked from screenName.
	/// </summary>
	void OnMouseUp () {
			
		switch(screenName)
		{
		case "act":
			screen_enable.SetActive(true);
			break;
		case "deact":	
			screen_disable.SetActive(false);
			break;
		// Each level case tints this object's GUITexture green, loads the level by its number
		// string, and runs ads() only while the tik.ll entry at number minus one is false, setting
		// it true afterwards; for example level 5 loads "5" and checks index 4, so a second click
		// on level 5 skips the ad while that entry stays true.
		case "level 1":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("1");
			if (!tik.ll[0]){	
				ads();
			}
			tik.ll[0] = true;
			break;
		case "level 2":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("2");
			if (!tik.ll[1]){
				ads();
			}
			tik.ll[1] = true;
			break;
		case "level 3":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("3");
			if (!tik.ll[2]){
				ads();
			}
			tik.ll[2] = true;
			break;
		case "level 4":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("4");
			if (!tik.ll[3]){
				ads();
			}
			tik.ll[3] = true;
			break;
		case "level 5":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("5");
			if (!tik.ll[4]){
				ads();
			}
			tik.ll[4] = true;
			break;
		case "level 6":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("6");
			if (!tik.ll[5]){
				ads();
			}
			tik.ll[5] = true;
			break;
		case "level 7":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("7");
			if (!tik.ll[6]){
				ads();
			}
			tik.ll[6] = true;
			break;
		case "level 8":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("8");
			if (!tik.ll[7]){
				ads();
			}
			tik.ll[7] = true;
			break;
		case "level 9":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("9");
			if (!tik.ll[8]){
				ads();
			}
			tik.ll[8] = true;
			break;
		case "level 10":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("10");
			if (!tik.ll[9]){
				ads();
			}
			tik.ll[9] = true;
			break;
		case "level 11":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("11");
			if (!tik.ll[10]){
				ads();
			}
			tik.ll[10] = true;
			break;
		case "level 12":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("12");
			if (!tik.ll[11]){
				ads();
			}
			tik.ll[11] = true;
			break;
		case "level 13":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("13");
			if (!tik.ll[12]){
				ads();
			}
			tik.ll[12] = true;
			break;
		case "level 14":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("14");
			if (!tik.ll[13]){
				ads();
			}
			tik.ll[13] = true;
			break;
		case "level 15":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("15");
			if (!tik.ll[14]){
				ads();
			}
			tik.ll[14] = true;
			break;
		case "level 16":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("16");
			if (!tik.ll[15]){
				ads();
			}
			tik.ll[15] = true;
			break;
		case "level 17":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("17");
			if (!tik.ll[16]){
				ads();
			}
			tik.ll[16] = true;
			break;
		case "level 18":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("18");
			if (!tik.ll[17]){
				ads();
			}
			tik.ll[17] = true;
			break;
		case "level 19":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("19");
			if (!tik.ll[18]){
				ads();
			}
			tik.ll[18] = true;
			break;
		case "level 20":
			guiTexture.color = Color.green;
			tik.Instance.loadLevel("20");
			if (!tik.ll[19]){
				ads();
			}
			tik.ll[19] = true;
			break;
		case "explore":
			tik.Instance.loadLevel("explore");
			ads();
			break;
		case "menu":
			tik.Instance.loadLevel("menu");
			break;
		case "moregames":
			Application.OpenURL(moreGamesURL);
    		break;
		case "rate":
			GoogleAnalytics.Instance.LogEvent("Backpage button click", "Rate", String.Empty, 0 );
			Application.OpenURL(curGameURL);
    		break;
		case "restart":
			// Unlike lvl_restart, this also resets the main banners before reloading the current
			// level.
			GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetMainBanners();
            tik.Instance.loadLevel(tik.Instance.curLevel);
    		break;
		case "next":
			GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetMainBanners();
			camera_disable.enabled = false;
			camera_enable.enabled = true;
			screen_enable.SetActive(true);
			screen_disable.SetActive(false);
    		break;
		case "lvl_next":
			ads();
			// curLevel is parsed as an integer and increased by one, so "7" loads "8".
			tik.Instance.loadLevel((int.Parse(tik.Instance.curLevel)+1).ToString());
    		break;
		case "lvl_restart":
			tik.Instance.loadLevel(tik.Instance.curLevel);
    		break;
		case "close_preclose":
			// Same steps as the Escape handler in preCloseWindow: clearing preclose makes
			// preclosefix show its ui again.
			GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetBackscreenBanners();
			preclosefix.preclose = false;
			tik.Instance.preCloseResume();
    		break;
		case "quit":
			GoogleAnalytics.Instance.LogEvent("Backpage button click", "Yes (Quit)", String.Empty, 0 );
			Application.Quit();
    		break;
		   default:
			Debug.Log("Unknown menu control option!");
    		break;
		}
	}
}
