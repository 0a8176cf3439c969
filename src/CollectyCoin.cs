using UnityEngine;

public class CollectyCoin : MonoBehaviour {
	bool alreadyCollected;

    public GameObject subObject;

	public string myName = "unset";

	static int cachedVal;

    public static bool cacheDirty = true;

    public static void addCoin()
    {
        // Adds one to the stored total and stores it as the highest count. The coin's flag is
        // already saved, so a recount would include it twice.
        int tempVal = getHighestNosCache();
        tempVal++;
        PlayerPrefs.SetInt("highest_nos_cache", tempVal);
        PlayerPrefs.Save();

        GoogleAnalytics.Instance.LogEvent("Unlocks", "Items Collected: " + tempVal, string.Empty, 0);
        cacheDirty = true;
    }

    public static int getNumCollectedCoins()
    {
        if (cacheDirty)
        {
            cachedVal = 0;
            // Counts saved flags only for coins in the loaded scene; the stored highest count is
            // used when it is higher, as it also holds coins collected in other scenes.
            CollectyCoin[] currCoins = (CollectyCoin[])Object.FindObjectsOfType(typeof(CollectyCoin));
            foreach (CollectyCoin currCoin in currCoins)
            {
                if (PlayerPrefs.GetInt("collected_coin_release_" + currCoin.myName, 0) > 0)
                { 
                    cachedVal++;
                }
            }
            // Only a higher scene count overwrites the stored highest count.
            if (cachedVal > getHighestNosCache())
            {
                setHighestNosCache(cachedVal);
            }
            cacheDirty = false;
        }

        if (cachedVal < getHighestNosCache())
        {
            return getHighestNosCache();
        }
        return cachedVal;
    }

    static int getHighestNosCache()
    { 
        return PlayerPrefs.GetInt("highest_nos_cache", 0);
    }
    public static void setHighestNosCache(int inVal)
    {
        PlayerPrefs.SetInt("highest_nos_cache", inVal);
        PlayerPrefs.Save();
    }


    void Start()
    {
        if (Screen_Manager.currentlyStunt)
        {
            despawnRespawn();
        }
    }

    public static Transform _nosParent;
    public static Transform nosParent {
        get {
            //	Setup the nos parent if required
            if(_nosParent == null) {
                GameObject nos = new GameObject("!_NOSParent");
                _nosParent = nos.transform;
                _nosParent.localPosition = Vector3.zero;
                _nosParent.localRotation = Quaternion.identity;
            }
            return _nosParent;
        }
    }

    public void despawnRespawn()
    {
        // Collected coins switch off their trigger and show a different pooled can, so they cannot
        // be collected twice.
        alreadyCollected = PlayerPrefs.GetInt("collected_coin_release_" + myName, 0) > 0;
        if (subObject != null)
        {
            PoolManager.unMake(subObject);
        }
        if (!alreadyCollected)
        {
            subObject = PoolManager.make("NosCan");
            subObject.transform.parent = nosParent;
            subObject.transform.position = transform.position;
        }
        else
        {
            collider.enabled = false;
            subObject = PoolManager.make("NosCan5");
            subObject.transform.parent = nosParent;
            subObject.transform.position = transform.position;
        }
    }

	void OnTriggerEnter (Collider coll) {
        if (alreadyCollected) return;

		if(Motorcycle_Controller.playerCar != null){
			alreadyCollected = true;

			// Saved before addCoin so that the recount after it includes this coin.
			PlayerPrefs.SetInt("collected_coin_release_" + myName, 1);
            PlayerPrefs.Save();

            addCoin();
            Puff.makeManyPuffs(transform.position);

			Instructor.flash(TT.blue("NO2") + TT.white(" Collected!"));
			Instructor.flash(TT.white("Total: ") + TT.blue("" + getNumCollectedCoins()));

            despawnRespawn();
		}
	}
}
