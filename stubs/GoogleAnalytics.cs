// Stand-in for the Google Analytics plug-in: there is no analytics service here, so it prints the screens it logs.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake()
	{
		instance = this;
	}

	public void LogScreen(string title)
	{
		Debug.Log("Analytics: screen " + title);
	}
}
