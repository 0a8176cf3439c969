/*
 * Turns debug button strings into cheats: clearing settings, caching 150 NOS, or adding or
 * removing 5000 distance, with the last three opening the debug log.
 */
using UnityEngine;

public class DebugHandler : MonoBehaviour {
	
	/// <summary>
	/// Each string is checked separately; an unmatched string does nothing.
	/// </summary>
	public void buttonPressed(string inString)
	{
		if (inString == "clear_settings")
		{
			ClearSettings.forceClear = true;
		}
		if (inString == "unlock_all")
		{
			CollectyCoin.setHighestNosCache(150);
			DebugLogger.forceOpen();
			Debug.Log("Got 150 NOS");
		}
		if (inString == "add_distance")
		{
			Instructor.distanceDriven += 5000;
			DebugLogger.forceOpen();
			Debug.Log("Added 5km. Distance is now " + Instructor.distanceDriven);
		}
		if (inString == "sub_distance")
		{
			Instructor.distanceDriven -= 5000;
			DebugLogger.forceOpen();
			Debug.Log("Removed 5km. Distance is now " + Instructor.distanceDriven);
		}
	}
}
