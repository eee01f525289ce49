/*
 * Draws a three-piece health bar (left cap, stretchable middle, right cap) above a bot and resizes
 * the middle whenever the bot's health changes. The first change places all three pieces relative
 * to the parent sprite and caches its width. Later changes move only x and keep the first height
 * and width. The bar destroys its own object once the bot is dead.
 */
using UnityEngine;

[System.Serializable]
public class HealthBar : MonoBehaviour
{
    public Transform left;
    public Transform right;
    public Transform middle;
    public PackedSprite leftAnim;
    public PackedSprite rightAnim;
    public PackedSprite middleAnim;
    private float healthSize = 120;
    private float headMargin = 10;
    public PackedSprite parentAnim;
    public Transform parentTrans;


    [HideInInspector] public bool inited = false;
    [HideInInspector] public float parentWidth;
    public BotManager botManager;

    /// <summary>
    /// Starts at -1 so the first Update sees a change unless curHealth is itself -1.
    /// </summary>
    private float prevHealth = -1;
    public void Update()
    {
    	if(botManager.isDead)
    	{
    		Destroy(gameObject);
    		return;
    	}

        if(prevHealth!=botManager.curHealth)
        {
        	parentAnim.Start();
        	prevHealth = botManager.curHealth;
        	if(!inited)
        	{
	        	left.position = parentTrans.position + new Vector3(parentAnim.width/2 - healthSize/2 - leftAnim.width, parentAnim.height + headMargin, 0); 
	        	middle.position = parentTrans.position + new Vector3(parentAnim.width/2 - healthSize/2 - 1, parentAnim.height + headMargin, 0);
	        	// Middle width is healthSize scaled by current over maximum health, where maximum
	        	// is hp times Bot.grade at curGradeHealth; e.g. hp 100 and a grade value of 1.5
	        	// give 150, so 75 health yields 120*75/150 = 60.
	        	middleAnim.SetSize(healthSize * botManager.curHealth  / (botManager.botDesc.hp*Bot.grade[botManager.botDesc.curGradeHealth]), middleAnim.height);
	        	// The right cap is placed from middleAnim.width read after SetSize, so it follows
	        	// the resized middle; e.g. parent width 100 and middle 60 put the middle at -11
	        	// and the right cap at 48.
	        	right.position = parentTrans.position + new Vector3(parentAnim.width/2 - healthSize/2 + middleAnim.width - 1 - 1, parentAnim.height + headMargin, 0);
	        	inited = true;
	        	parentWidth = parentAnim.width;
        	}
        	else
        	{
        		Vector3 leftPos = left.position;
        		leftPos.x = parentTrans.position.x + parentWidth/2 - healthSize/2 - leftAnim.width;
        		left.position = leftPos;
        		Vector3 middlePos = middle.position;
        		middlePos.x = parentTrans.position.x + parentWidth/2 - healthSize/2 - 1;
        		middle.position = middlePos;
	        	middleAnim.SetSize(healthSize * botManager.curHealth  / (botManager.botDesc.hp*Bot.grade[botManager.botDesc.curGradeHealth]), middleAnim.height);
        		Vector3 rightPos = right.position;
        		rightPos.x = parentTrans.position.x + parentWidth/2 - healthSize/2 + middleAnim.width - 1 - 1;
        		right.position = rightPos;
        	}
        }
    }
}
