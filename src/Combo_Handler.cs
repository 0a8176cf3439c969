/*
 * Tracks a stunt combo and drives its on-screen label. Discrete stunts (rolls, flips, boosts,
 * hits) go through insertStunt, which adds 100 to the combo score. Timed stunts arrive through
 * stuntRegister and stuntFinish, which fold the stunt's time into the score and its name into a
 * running text. Update ends the combo after 2.28 seconds without a new stunt, eases the label's
 * scale and alpha, and rebuilds the text each frame. Start hands this object to the c_tracker
 * instance by message.
 */
using UnityEngine;

public class Combo_Handler : MonoBehaviour {
	
	public static Combo_Handler Instance;

	public UILabel bonusNumber;
	public UILabel bonusText;
	public UILabel bonusCombo;
	
	public UITweener bonusNumberTween;
	public UITweener bonusTextTween;
	public UITweener bonusComboTween;
	
	private bool comboRunning;
	private bool stuntRunning;

	//Score to be added - after delay
	private float targScore;

	//Score that has been added
	private float followScore;

	//Score since the last stunt quickly
	private float lastStuntScore;

	//Score since the whole combo started
	private float runningStuntScore;

	//Time combo has been active for
	private float timeSinceLastStunt;

	//Roll counts
	private int leftRolls = 0;
	private int rightRolls = 0;
	private int frontFlips = 0;
	private int backFlips = 0;
	
	//Power up and smashed varible
	private int numBoosts = 0;
	private int numHits = 0;

	/// <summary>
	/// Counts distinct stunt kinds in the combo. Each add method except addHit bumps it only on its
	/// counter's first use, and stuntRegister bumps it once per new timed stunt.
	/// </summary>
	private int numItems = 0;

	private string runningString = string.Empty;
	private string currentString = string.Empty;

	private float targScale = 1.0f;
	/// <summary>
	/// outScale and outAlpha ease toward targScale and targAlpha in Update. scaleUp resets outScale
	/// to 1.6 and alphaUp resets outAlpha to 1, so the label pops large and then shrinks and fades.
	/// </summary>
	private float outScale = 1.24f;

	private float targAlpha = 1.0f;
	private float outAlpha = 1.0f;

	private void Awake() 
	{
		if(!Instance)
			Instance = this;
	}

	private void Start()
	{
		c_tracker.Instance.gameObject.SendMessage("storeBonusHandler",gameObject,SendMessageOptions.DontRequireReceiver);
	}
	
	public void addLeftRoll() 
	{
		if(leftRolls == 0)
			numItems++;
		leftRolls ++;
		insertStunt();
	}

	public void addRightRoll()
	{
		if(rightRolls == 0)
			numItems++;
		rightRolls ++;
		insertStunt();
	}

	public void addFrontFlip()
	{
		if(frontFlips == 0)
			numItems++;
		frontFlips ++;
		insertStunt();
	}

	public void addBackFlip() 
	{
		if(backFlips == 0)
			numItems++;
		backFlips ++;
		insertStunt();
	}

	public void addBoost()
	{
		if(numBoosts == 0)
			numItems++;

		numBoosts ++;
		insertStunt();
	}

	public void addHit()
	{
		numHits ++;
		insertStunt();
	}
	
	private void scaleUp()
	{
		targScale = 1.0f;
		outScale = 1.6f;
	}

	private void alphaUp()
	{
		targAlpha = 0.0f;
		outAlpha = 1.0f;
	}

	/// <summary>
	/// Every counted stunt adds a flat 100 to the combo score and restarts the idle timer. The
	/// first stunt of a new combo clears the previous combo's score.
	/// </summary>
	private void insertStunt()
	{
		timeSinceLastStunt = 0.0f;

		if(!comboRunning)
			runningStuntScore = 0.0f;

		stuntRunning = true;
		comboRunning = true;
		runningStuntScore += 100;
		
		scaleUp();
		alphaUp();
	}

	/// <summary>
	/// Starts or continues a timed stunt. A stunt already in progress keeps its scale and item
	/// count. Each call replaces lastStuntScore with stuntTime rather than adding to it, so
	/// stuntFinish banks the latest reported time.
	/// </summary>
	public void stuntRegister(string stuntName, float stuntTime = 0)
	{

		// Starting a combo from a timed stunt also clears numItems, which insertStunt does not do.
		if(!comboRunning)
		{
			runningStuntScore = 0.0f;
			numItems = 0;
		}
				
		if(!stuntRunning)
		{
			scaleUp();
			lastStuntScore = 0;
			numItems ++;
		}
			

		alphaUp();

		currentString = stuntName;
		lastStuntScore = stuntTime;

		timeSinceLastStunt = 0;

		stuntRunning = true;
		comboRunning = true;
	}

	public bool isComboRunning
	{
		get { return comboRunning; }
	}

	/// <summary>
	/// Joins the nonzero counters in a fixed order, then the finished timed stunts, then the
	/// current stunt wrapped by TT.blue. Each single-letter separator is added only once earlier
	/// text exists. Example: 2 backflips and 1 boost give "Backflip x 2 e Boost x 1", followed by
	/// TT.blue applied to currentString.
	/// </summary>
	public string getFullString()
	{


		string tempText = string.Empty;
		
		if(backFlips > 0)
			tempText += "Backflip x " + backFlips.ToString();
		
		if(frontFlips > 0)
			tempText += (tempText != string.Empty ? " b " : string.Empty) + "FrontFlip x " + frontFlips.ToString();
		
		if(leftRolls > 0)
			tempText += (tempText != string.Empty ? " c " : string.Empty) + "Left Roll x " + leftRolls.ToString();

		if(rightRolls > 0)
			tempText += (tempText != string.Empty ? " d " : string.Empty) + "Right Roll x " + rightRolls.ToString();

		if(numBoosts > 0)
			tempText += (tempText != string.Empty ? " e " : string.Empty) + "Boost x " + numBoosts.ToString();

		if(numHits > 0)
			tempText += (tempText != string.Empty ? " f " : string.Empty) + "Smash x " + numHits.ToString();

		if(runningString != string.Empty)
			tempText += (tempText != string.Empty ? " g " : string.Empty) + runningString;

		tempText += (tempText != string.Empty && currentString != string.Empty ? " h " : string.Empty) + TT.blue(currentString);

		return tempText;
	}

	public void stuntFinish()
	{
		stuntRunning = false;
		// Banks the finished stunt: its name joins runningString and its time joins
		// runningStuntScore. For example, 300 from three rolls plus a 1.5-second stunt gives
		// 301.5.
		runningString += (runningString != string.Empty ? " y " : string.Empty) + currentString;
		currentString = string.Empty;
		runningStuntScore += lastStuntScore;
		lastStuntScore = 0;
		
		targScore = 0;
		followScore = 0;
	}

	public void comboFinish()
	{
		// Clears the counters but not the strings or runningStuntScore. Update empties the strings
		// on the next frame, and the next combo's first stunt resets the score.
		comboRunning = false;
		timeSinceLastStunt = 0.0f;
		frontFlips = 0;
		backFlips = 0;
		leftRolls = 0;
		rightRolls = 0;
		
		numBoosts = 0;
		numHits = 0;
		numItems = 0;

		targScore = 0;
		followScore = 0;

	}

	public void Update()
	{
		float maxTime = 2.28f;
		if(comboRunning)
		{			
			// Frame-time-scaled easing. At 60 fps, outScale closes about 0.67% of its gap to
			// targScale each frame.
			outScale += (targScale - outScale) * Time.deltaTime * 0.400f;
			outAlpha += (targAlpha - outAlpha) * Time.deltaTime * 0.1248f;
			
			bonusText.transform.localScale = Vector3.one * outScale;

			
			timeSinceLastStunt += Time.deltaTime;
			// Only insertStunt and stuntRegister reset this timer; stuntFinish does not, so a
			// combo ends 2.28 seconds after the last of those calls.
			if(timeSinceLastStunt > maxTime)
			{
				timeSinceLastStunt = 0;	
				comboFinish();
			}

			bonusText.text = getFullString();
			bonusText.alpha = outAlpha;
		}
		else
		{
			bonusText.text = string.Empty;
			currentString = string.Empty;
			runningString = string.Empty;
		}

		targScore = lastStuntScore;
		followScore += (targScore - followScore) * Time.deltaTime * 1.24f;

		// The number label changes only while both scores are positive; otherwise it keeps its
		// previous text.
		if(runningStuntScore > 0 && lastStuntScore > 0)
		{
			bonusNumber.text = runningStuntScore.ToString("F2") + " + "  + lastStuntScore.ToString("F2");
		}
	}

	public void submitComboScore()
	{
	}

	public void clearBonusNumber()
	{
		
	}

	public void clearBonusText()
	{
		
	}

	public void clearBonusCombo()
	{
		
	}

	public void healthReceiver(float health)
	{
		GameManager.Instance.updateHealth(health);
	}
	
	private int calculateReward(string stuntName,float stuntTime) {
		return 0;
	}
		
}
