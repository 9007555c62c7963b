/*
 * Runs a matching step in which each dragged object must be dropped near the target with the same
 * index. Start finds the SettingPanel and schedules startSetup for one second later. startSetup
 * prepares the objects, writes each object's group and index into its name and, if DragOnStart is
 * set, enables dragging through InitDragFunction. beginDragItems, onDragItems and EndDragItems are
 * the drag callbacks, and isFreeze blocks all three. A correct drop hides the object and reveals
 * its end object; once the completed count reaches DragObjects.Length, onCompleteDrag fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DragAndDropManager: MonoBehaviour 
{
	private SettingsManager settingMngr;
	public GameObject[] DragObjects;
	public GameObject[] DragHit;
	public GameObject[] DragEndObjects;
	public GameObject[] Clips;
	public GameObject curObj;
	public GameObject HandArrow;
	public GameObject runObj;
	public GameObject dragPopup;
	public GameObject OuterParent;
	public GameObject InnerParent;
	public static GameObject curEndObj;
	public string LevelName;
	/// <summary>
	/// Each entry is an integer count of consecutive DragObjects that form one group.
	/// </summary>
	public string[] ItemSeparator;
	public ParticleSystem StarParticle;
	public bool DragOnStart = true;
	public bool EndObjectVisible = true;
	public bool hideEndObjects = true;
	public bool TutorialMode = true;
	public bool CustomEndMode;
	public int[] tempArr;
	public int[] tempArr2;
	public int TotalDragItems;
	public int CompletedItems;
	public int RemainingItems;
	public int curStep;
	public int prevStep;
	public int handStartObj;
	/// <summary>
	/// Number of correct drops allowed in freeze mode before isFreeze is set.
	/// </summary>
	private int freezeCount = 1;
	private int curFreezeCount;
	public UnityEvent onCompleteDrag;
	
	private int curDragID;
	private int CurEndID;
	public bool isFreeze;
	public bool isFreezeMode;
	public bool isFirst;
	private Vector3 Pos;
	
	void Start()
	{
		settingMngr = GameObject.Find ("SettingPanel").GetComponent<SettingsManager>();
		Invoke("startSetup", 1f);
	}
	
	void startSetup()
	{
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
		tempArr = new int[ItemSeparator.Length];
		for(int i = 0; i < tempArr.Length; i++)
		{
			tempArr[i] = int.Parse(ItemSeparator[i].ToString());
		}
		
		// Group counts are used in order. With {"2","3"}, objects 0-1 become DragObjects-0-0 and
		// -0-1, and objects 2-4 become DragObjects-1-2 to -1-4.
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
			// Hit targets are named by index so EndDragItems can compare them with the index
			// parsed from a drag object's name.
			DragHit[i].name = i.ToString();
		}
		
		if(DragOnStart)
		{
			InitDragFunction();
		}
	}
	
	/// <summary>
	/// Enables every drag object and counts them. In tutorial mode it animates the hand from
	/// DragObjects[handStartObj] to the hit target with the same index.
	/// </summary>
	public void InitDragFunction()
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
				HandArrow.arrowhandAnim(DragObjects[handStartObj], DragHit[handStartObj], 1f);
			}
			else
			{
				ErrorThrow("Hand Pointer Missing");
			}
			if(dragPopup!=null)
			{
				dragPopup.SetActive(true);
			}
		}
	}

	public void beginDragItems(GameObject obj)
	{
		if(!isFreeze)
		{
			if(TutorialMode)
			{
				if(HandArrow!=null)
				{
					HandArrow.HideHand();
				}
			}
			if(DragObjects.Length > 0)
			{
				curObj = obj;
				// Names have the form DragObjects-group-index, so part 2 is the index that is
				// matched against hit target names.
				string[] str  = obj.name.Split ('-');
				curDragID = int.Parse(str[1]);
				CurEndID  = int.Parse(str[2]);
				// Pos is where the object returns after every drop.
				Pos = curObj.GetPosition();
				if(OuterParent != null)
				{
					curObj.transform.SetParent(OuterParent.transform);
				}
			}
			else
			{
				ErrorThrow("Drag Object Not Set");
			}
		}
	}
	
	public void onDragItems()
	{
		if(!isFreeze)
		{
			if(DragObjects.Length > 0)
			{
				curObj.getMousePosition();
			}
		}
	}
	
	public void EndDragItems()
	{
		if(!isFreeze)
		{
			if(DragHit.Length > 0)
			{
				for(int i = 0; i < DragHit.Length; i++)
				{
					float dist = curObj.getDistance(DragHit[i]);
					// A drop counts only within distance 2 of the hit target whose name equals
					// this object's index; the first such target ends the loop.
					if(dist < 2f && CurEndID == int.Parse(DragHit[i].name))
					{
						if(StarParticle!=null)
						{
							StarParticle.gameObject.SetPosition(curObj);
							StarParticle.Play();
						}
						else
						{
							ErrorThrow("Star Particle Not Set");
						}

						curObj.SetActive(false);
						
						// With freezeCount 1, each correct drop in freeze mode sets isFreeze, and
						// the drag callbacks then do nothing until the public field is cleared.
						if(isFreezeMode)
						{
							curFreezeCount++;
							if(curFreezeCount >= freezeCount)
							{
								curFreezeCount = 0;
								isFreeze = true;
							}
						}
						
						if(dragPopup!=null)
						{
							dragPopup.SetActive(false);
						}
						if(EndObjectVisible)
						{
							if(DragEndObjects.Length > i)
							{
								DragEndObjects[CurEndID].SetActive(true);
								curEndObj = DragEndObjects[CurEndID];
							}
							else
							{
								ErrorThrow("Drag End Item Not Set");
							}
							if(CustomEndMode && LevelName=="Fridge")
							{
								curEndObj.GetComponent<Image>().color = new Color32(255,255,255,255);
							}
						}
						CompletedItems++;
						RemainingItems--;
						
						settingMngr.RevealSnd();

						break;
					}
				}
				checkDragItemEnd();
			}
			else
			{
				ErrorThrow("Drag Hit Object Not Set");
			}
			// Runs after both hits and misses; a matched object is already inactive, so only a
			// missed one visibly returns.
			if(DragObjects.Length > 0)
			{
				if(InnerParent != null)
				{
					curObj.transform.SetParent(InnerParent.transform);
				}
				curObj.SetPosition(Pos);
			}
		}
	}
	
	private void checkDragItemEnd()
	{
		if(DragObjects.Length > 0 && CompletedItems >= DragObjects.Length)
		{
			ErrorThrow ("DRAG AND DROP FINISHED");
			// GetPersistentEventCount counts only listeners set in the Inspector, so listeners
			// added only with AddListener do not trigger the event.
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
