using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class levelMenuIconScript :  MonoBehaviour,
									IPointerUpHandler,
                             		IPointerDownHandler,
									IBeginDragHandler,
									IEndDragHandler,
									IDragHandler{

	public LevelNumberType levelNumber;
 	public int gemAmountToCollect;

	public Text levelLabel;
	public Text gemsCollectedLabel;
	public Image gemIcon;

	public Image[] stars;
	public Image[] planks;

	public Sprite closedStar;
	public Sprite openStar;

	public Sprite greenGem;
	public Sprite redGem;
	
	public bool locked;
	
	public bool screenDrag;



    GameObject selectedObject, dragSelectedObject;

	void Awake () {

		//get level number
		int level = (int)levelNumber + 1;
		
		//get score for level
		Vector2 levelScore = GetLevelScore(level);
		
		
		
		//get level score of the previous level to see if the level is unlocked
		if(level != 1 && level != 19)
		{	
			Vector2 previouslevelScore = GetLevelScore(level-1);
			if(previouslevelScore.y == 0)
			{
				locked = true;
			}
			
		}

		

		//set labels and bol
		levelLabel.text = string.Format("{0}", level );		
		// The shown count is capped, e.g. 12 saved with 10 to collect shows "10 / 10".
		gemsCollectedLabel.text = string.Format("{0} / {1}", (int)levelScore.x > gemAmountToCollect? gemAmountToCollect:(int)levelScore.x,  gemAmountToCollect );
		
		
		if(locked)
		{
			
			SetLocked();
		}
		else
		{

			//fill the stars and the score
			SetPlanks(false);
			SetStars( (int)levelScore.x, (int)levelScore.y);
		}
	}

	void InitStars()
	{
		//set all stars on emty
		if(stars.Length > 0){
			for(int i = 0; i < stars.Length; i++)
			{
				stars[i].sprite = openStar;
				// An empty star is shown half transparent.
				stars[i].color = new Color(1,1,1,0.5f);
			}
		}
	}

	void SetLocked()
	{
		InitStars();
		//show planks
		SetPlanks(true);

		//disable gemstext display
		gemsCollectedLabel.enabled = false;
		gemIcon.enabled = false;

	}
	void SetStars(int gems, int starsCollected)
	{
		InitStars();
		
		//colorize stars collected in level
		if(stars.Length > 0){
			// starsCollected must not exceed stars.Length or the indexing throws.
			for(int i = 0; i < starsCollected; i++)
			{
				stars[i].sprite = closedStar;
				stars[i].color = new Color(1,1,1,1f);
			}
		}

		
		
		//solve gem icon
		if(gemAmountToCollect <= gems)
		{
			gemIcon.sprite = greenGem;
		}else
		{
			gemIcon.sprite = redGem;
		}
		
	}

	//planks cover only visible for locked levels
	void SetPlanks(bool visible)
	{
		for (int i = 0; i < planks.Length; i++){
			
			planks[i].enabled = visible;
			
		}
	}
	
	/// <summary>
	/// The load level after delay.
	/// </summary>
	void LoadLevel()
	{
		// The scene build index is levelNumber + 4, e.g. the first level loads scene 4.
		SceneManager.LoadScene( (int)levelNumber + 4);
	}

	Vector2 GetLevelScore(int levelIndex)
	{
		return PlayerPrefsX.GetVector2(string.Format("Level{0}", levelIndex), Vector2.zero );
	}
	
	public void OnPointerUp(PointerEventData data)
    {

        // A tap counts only if the pointer is released over the object it went down on. Dragging
        // updates that object.
        if (dragSelectedObject == selectedObject)
        {
            ChangeLevel(); 

        }
        else
        {
            Debug.Log("up NOT on selected object " + dragSelectedObject);
        }
    }
    public void OnPointerDown(PointerEventData data)
    {
        selectedObject = data.selectedObject;
		dragSelectedObject = data.pointerEnter;
    }
	public void OnBeginDrag(PointerEventData data)
	{
	}
	public void OnDrag(PointerEventData data)
	{
		dragSelectedObject = data.pointerEnter;
	}
	public void OnEndDrag(PointerEventData data)
	{
	}
	/// <summary>
	/// Used to navigate to level number specified
	/// </summary>
	public void ChangeLevel()
	{

		// Taps are ignored while the scroll view is dragging.
		if(!locked && !LevelSelectScript.instance.scrollsnap.isDragging)
		{

			MenuMusicScript.instance.StopMusicAndDestroy();
			LevelSelectScript.instance.fullscreenfade.FadeOut(1);

			// The load runs 1.1 s later, just after the 1 s fade. Invoke finds the method by name,
			// so renaming LoadLevel breaks this.
			Invoke("LoadLevel",1.1f);
		}
	}
}
