/*
 * Keeps a tower's three-piece health bar, twice as wide as the bot bar, sized to current health
 * and centred above the tower's sprite. Every health change recomputes all positions from the
 * parent sprite, with nothing cached.
 */
using UnityEngine;

[System.Serializable]
public class HealthBarTower : MonoBehaviour
{
    public Transform left;
    public Transform right;
    public Transform middle;
    public PackedSprite leftAnim;
    public PackedSprite rightAnim;
    public PackedSprite middleAnim;
    private float healthSize = 240;
    private float headMargin = 10;
    public PackedSprite parentAnim;
    public Transform parentTrans;

    public TowerManager towerManager;

    private float prevHealth = -1;
    public void Update()
    {
        if(towerManager.curHealth!=prevHealth)
        {
        	prevHealth = towerManager.curHealth;

        	left.position = parentTrans.position + new Vector3(parentAnim.width/2 - healthSize/2 - leftAnim.width, parentAnim.height + headMargin, 0); 
        	middle.position = parentTrans.position + new Vector3(parentAnim.width/2 - healthSize/2 - 1, parentAnim.height + headMargin, 0);
        	// Maximum health is tower.hp with no grade factor, so the middle is 240 wide at full
        	// health and 120 at half.
        	middleAnim.SetSize(healthSize * towerManager.curHealth / towerManager.tower.hp, middleAnim.height);
        	right.position = parentTrans.position + new Vector3(parentAnim.width/2 - healthSize/2 + middleAnim.width - 1 - 1, parentAnim.height + headMargin, 0);
        }
    }
}
