/*
 * Keeps a single persistent instance across scene loads and opens a statistics web page in the
 * browser when the application quits.
 */
using UnityEngine;

public class OpenURLOnAppExit : MonoBehaviour
{
	public static OpenURLOnAppExit instance;

	void Awake()
	{
		if (!instance)
		{
			name = GetType().ToString();

			DontDestroyOnLoad(this);

			instance = this;
			
			Debug.Log("OpenURLOnAppExit first instance");
		}
		else
		{
			// Later copies destroy their whole GameObject, so only the first instance survives.
			Destroy(gameObject);
			
			Debug.Log("OpenURLOnAppExit second instance");
		}
	}

	void OnApplicationQuit()
	{
		Application.OpenURL("http://www.stats.example/stats/funnyhell.html");
	}
}
