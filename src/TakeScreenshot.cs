using UnityEngine;
using System.IO;

public class TakeScreenshot : MonoBehaviour
{	
    // The screenshot counter.
    private int screenshotCount = 0;
    void Update()
    {	
		// If the key F9 was just pressed
		if (Input.GetKeyDown("f9"))
		{
			string filename;
			
			// Locate the next screenshot that will be saved.
			do
			{
				// The counter goes up until it finds an unused name, so earlier screenshots in the
				// working directory are never overwritten.
				screenshotCount++;
				filename = "screenshot" + screenshotCount + ".png";
			} while (File.Exists(filename));
			
			// Saves the current screenshot
	        Application.CaptureScreenshot(filename);
	    }
    }
}
