/*
 * Picking and dropping are measured from the tool's first part rather than from the tool itself.
 * ToolBeginDrag must run first, because it sets the tool, the hit point and the return position
 * used by the other two callbacks. After the last slot fills, curStep resets to 0 and the tool is
 * disabled and hidden before NextStep is invoked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Same pickup-and-drop flow as DragAndDropWithToolManager, but the tool and its hit point come from an ObjManager; each
/// drop fills the next endItems slot.
/// </summary>
public class DragToolManager: MonoBehaviour 
{
	public SettingsManager settingsMngr;
	public GameObject arrow;
	public GameObject hand;
	public GameObject loadingBar;
	public GameObject bar;
	public GameObject dropPos;
	public ObjManager dragToolMngr;
	public ParticleSystem rewP;
	public GameObject[] items;
	public GameObject[] endItems;
	public UnityEvent NextStep;
	private int curStep;
	private float dist;
	private bool isCatched;
	private bool isFirst;
	private Vector3 pos;
	private Sprite curSpr;
	private GameObject curObj;
	private GameObject hitObj;
	
	void Start()
	{

	}
	
	void Update()
	{

	}

	public void ToolBeginDrag ()
	{
		hand.SetActive (false);
		
		curObj = dragToolMngr.btn;
		
		hitObj = dragToolMngr.myParts[0];
		
		pos = curObj.transform.position;
	}
	
	public void ToolDrag (){
		curObj.getMousePosition();
		
		if (!isCatched) 
		{		
			for (int i = 0; i < items.Length; i++) 
			{
				if(items[i].activeSelf)
				{
					dist = hitObj.getDistance(items[i]);
					
					if (dist < 0.5f) 
					{
						isCatched = true;
						if(!isFirst)
						{
							isFirst = true;
							hand.arrowhandAnim(items[i], dropPos, 1f);
						}
						curSpr = items[i].GetSprite();
						// A pickup overwrites the return position with the item's position, so a
						// missed drop moves the tool there rather than to where the drag began.
						pos = items[i].transform.position;
						items[i].SetActive (false);
						hitObj.SetSprite(curSpr, 130f, true);
						hitObj.SetActive(true);
						break;
					}
				}
			}
		}
	}

	public void ToolEndDrag (){
		
		// isCatched stays true after a missed drop, so the next drag carries the same item without
		// a new pickup.
		if (isCatched) 
		{
			dist = hitObj.getDistance(dropPos);
			
			if (dist < 1.5f) 
			{
				hand.SetActive (false);
				
				isCatched = false;
				
				// A successful drop instead resets the tool to its ObjManager start position.
				curObj.transform.localPosition = dragToolMngr.myStartPos;
				
				hitObj.SetActive (false);
				
				endItems[curStep].SetSprite(curSpr, 100f, true);
				endItems[curStep].SetActive (true);

				settingsMngr.RevealSnd();

				rewP.Play ();
				
				curStep++;
				
				if(curStep >= endItems.Length)
				{
					print("Success");
					
					curStep = 0;
					
					curObj.EnableDrag(false);
					
					curObj.SetActive(false);
					
					NextStep.Invoke();
				}
				
				
			} 
			
			else
			{
				curObj.SetPosition(pos);
			}
		} 
		else
		{
			curObj.SetPosition(pos);
		}
		
	}
	
	
}
