using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Car unlocks by NO2 collected or distance driven, and short flashed messages on a label.
/// </summary>
public class Instructor : MonoBehaviour
{
	public UILabel label;

	static Queue<string> messages = new Queue<string>();
	float timeLeft;

	// Metres driven, saved to disk on every set.
	public static int distanceDriven
	{
		get { return PlayerPrefs.GetInt("distance_driven", 0); }

		set
		{
			PlayerPrefs.SetInt("distance_driven", value);
			PlayerPrefs.Save();
		}
	}

	// Car 0 is always free; car n needs 25*n NO2 or 5000*n metres.
	public static bool carUnlocked(int id)
	{
		if (id == 0)
			return true;
		return CollectyCoin.getNumCollectedCoins() >= 25 * id || distanceDriven >= 5000 * id;
	}

	public static string getErrorForCar(int id)
	{
		if (carUnlocked(id))
			return string.Empty;
		int coins = 25 * id - CollectyCoin.getNumCollectedCoins();
		float km = (5000 * id - distanceDriven) / 1000f;
		return "Collect " + coins + " NO2 or drive " + km.ToString(CultureInfo.InvariantCulture) + " km to unlock";
	}

	// Queues a text; each is shown for 2 seconds in turn.
	public static void flash(string text)
	{
		messages.Enqueue(text);
	}

	void Awake()
	{
		if (label == null)
			label = GetComponent<UILabel>();
	}

	void Update()
	{
		if (label == null)
			return;

		if (timeLeft > 0)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft > 0)
				return;
			if (messages.Count == 0)
				label.text = string.Empty;
		}

		if (messages.Count > 0)
		{
			label.text = messages.Dequeue();
			timeLeft = 2;
		}
	}
}
