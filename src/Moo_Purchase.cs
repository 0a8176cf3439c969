using UnityEngine;

/// <summary>
/// The garage's purchase panel for the cars; setPanel shows it.
/// </summary>
public class Moo_Purchase : MonoBehaviour
{
	public GameObject sub_cars;

	public void setPanel(GameObject panel)
	{
		panel.SetActive(true);
	}
}
