/*
 * Runs a step in which the player drags a tool over items to pick them up, then carries each one
 * to a single target, DragHit[0]. Start does the same setup as the plain drag manager but without
 * its delay. InitDragFunction then enables the items and points the tutorial hand from the tool to
 * DragObjects[handStartObj]. onDragTool picks up the first active item within 0.5 of the tool.
 * EndDragTool drops it when the carried image is within 1.5 of the target, filling DragEndObjects
 * in order until all are filled.
 */
using UnityEngine;
using UnityEngine.Events;

public class DragAndDropWithToolManager: MonoBehaviour
{
	private SettingsManager settingMngr;
	public GameObject[] DragObjects;
	public GameObject[] DragHit;
	public GameObject[] DragEndObjects;
	public GameObject DragTool;
	public GameObject curObj;
	public GameObject HandArrow;
	public GameObject hitObjOnTool;
	public static GameObject curEndObj;
	public string[] ItemSeparator;
	public ParticleSystem StarParticle;
	public bool DragOnStart = true;
	public bool EndObjectVisible = true;
	public bool hideEndObjects = true;
	public bool TutorialMode = true;
	public int[] tempArr;
	public int[] tempArr2;
	public int TotalDragItems;
	public int CompletedItems;
	public int RemainingItems;
	public int curStep;
	public int prevStep;
	public int handStartObj;
	public UnityEvent onCompleteDrag;
	
	private int curDragID;
	private int CurEndID;
	private bool isCatched;
	private bool isFirst;
	private Sprite curSpr;
	private Vector3 Pos;
	private float dist;

	void Start()
	{
		settingMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager>();
		for(int i = 0; i < DragObjects.Length; i++)
		{
			checkCanvasGroup(DragObjects[i]);
			DragObjects[i].EnableDrag(false);
		}
		if(hideEndObjects)
		{
			for(int i = 0; i < DragEndObjects.Length; i++)
			{
				DragEndObjects[i].SetActive(false);
			}
		}
		// tempArr is sized by DragHit.Length, so ItemSeparator needs at least that many entries.
		tempArr = new int[DragHit.Length];
		for(int i = 0; i < tempArr.Length; i++)
		{
			tempArr[i] = int.Parse(ItemSeparator[i].ToString());
		}
		
		for(int i = 0; i < DragObjects.Length; i++)
		{
			if(curStep-1 >= 0)
			{
				prevStep = 0;
				for(int j = 0; j < curStep; j++)
				{
					prevStep += tempArr[j];
				}
			}
			if(i < (tempArr[curStep] + prevStep))
			{
				DragObjects[i].name = "DragObjects-"+curStep+"-"+i;
			}
			else
			{
				curStep++;
				DragObjects[i].name = "DragObjects-"+curStep+"-"+i;
			}
		}
		for(int i = 0; i < DragHit.Length; i++)
		{
			DragHit[i].name = i.ToString();
		}
		
		if(DragOnStart)
		{
			InitDragFunction();
		}
	}
	
	void InitDragFunction()
	{
		for(int i = 0; i < DragObjects.Length; i++)
		{
			DragObjects[i].EnableDrag(true);
			TotalDragItems++;
			RemainingItems++;
		}
		if(TutorialMode)
		{
			if(HandArrow!=null)
			{
				print("Hand print");
				HandArrow.arrowhandAnim(DragTool, DragObjects[handStartObj], 1f);
			}
			else
			{
				ErrorThrow("Hand Pointer Missing");
			}
		}
	}
	
	public void beginDragTool(GameObject obj)
	{
		if(TutorialMode)
		{
			if(HandArrow!=null)
			{
				HandArrow.HideHand();
			}
		}
		curObj = obj;
		Pos = curObj.GetPosition();
	}
	
	public void onDragTool()
	{
		curObj.getMousePosition();
		// Only one item can be carried at a time; isCatched stays true until a successful drop.
		if(!isCatched)
		{
			
			for(int i = 0; i < DragObjects.Length; i++)
			{
				if(DragObjects[i].activeSelf)
				{
					dist = curObj.getDistance(DragObjects[i]);
					if(dist < 0.5f)
					{
						isCatched = true;
						// The tutorial hand is retargeted once, after the first pickup, from that
						// item to the drop target.
						if(!isFirst && TutorialMode && HandArrow!=null)
						{
							isFirst = true;
							HandArrow.arrowhandAnim(DragObjects[i], DragHit[0], 1f);
						}
						curSpr = DragObjects[i].GetSprite();
						DragObjects[i].SetActive(false);
						// The picked sprite is shown on hitObjOnTool, which is what EndDragTool
						// measures against the target.
						hitObjOnTool.SetSprite(curSpr, 130f, true);
						hitObjOnTool.SetActive(true);
						
						settingMngr.DropSnd();
						break;
					}
				}
			}
		}
	}
	
	public void EndDragTool()
	{
		if(isCatched)
		{
			dist = hitObjOnTool.getDistance(DragHit[0]);
			if(dist < 1.5f)
			{
				if(HandArrow!=null)
				{
					HandArrow.SetActive(false);
				}
				isCatched = false;
				curObj.SetPosition(Pos);
				hitObjOnTool.SetActive(false);
				// CompletedItems also serves as the index of the next end slot, so slots fill in
				// drop order rather than per item.
				DragEndObjects[CompletedItems].SetSprite(curSpr, 100f, true);
				DragEndObjects[CompletedItems].SetActive(true);

				settingMngr.RevealSnd();

				StarParticle.Play();
				StarParticle.gameObject.SetPosition(DragHit[0]);
				CompletedItems++;
				checkDragItemEnd();
			}
			else
			{
				// On a miss the tool returns to where the drag began, and the carried item stays
				// on it.
				curObj.SetPosition(Pos);
			}
		}
		else
		{
			curObj.SetPosition(Pos);
		}
	}
	
	private void checkDragItemEnd()
	{
		// Completion is measured against DragEndObjects.Length, not against the number of items.
		if(CompletedItems >= DragEndObjects.Length)
		{
			ErrorThrow ("DRAG AND DROP FINISHED");
			curObj.EnableDrag(false);
			curObj.SetActive(false);
			if(onCompleteDrag.GetPersistentEventCount() > 0)
			{
				onCompleteDrag.Invoke();
			}
		}
	}
	
	private void checkCanvasGroup(GameObject obj)
	{
		if(obj.GetComponent<CanvasGroup>()==null)
		{
			obj.AddComponent<CanvasGroup>();
		}
	}
	private void ErrorThrow(string str)
	{
		Debug.Log(str);
	}
}
