// The garage's purchase panels; one is shown at a time.
using UnityEngine;

public class Moo_Purchase : MonoBehaviour
{
	public GameObject sub_cars;

	GameObject shownPanel;

	public void setPanel(GameObject panel)
	{
		if (shownPanel != null && shownPanel != panel)
			shownPanel.SetActive(false);
		panel.SetActive(true);
		shownPanel = panel;
	}
}
