using UnityEngine;

public class LevelSelectScript : MonoBehaviour {

	public FadeInOutScript fullscreenfade;
	
	public static LevelSelectScript instance;
    
	public ScrollSnapRect scrollsnap;

	public int levelnr = 1;

	void Awake () {
	
		
		// Only the first instance registers, and a later copy leaves the earlier reference in
		// place.
		if(instance == null)
		{
			instance = this;
		}
		
	}
	
	// Use this for initialization
	void Start () {
		
		//fade in this screen
		fullscreenfade.FadeIn(1);
	}
	
}//class
