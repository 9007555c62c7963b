/*
 * Static helpers and shared state used across scenes. They shuffle index arrays, create UI images
 * sized from their sprites, split a value into denomination pieces, keep coins and per-level
 * completion flags in PlayerPrefs, and lay out a vertical column of buttons. Layout starts in
 * checkHeight, which measures Btns and shrinks them one unit at a time through resizeButtons until
 * they fit panel3. It then calls setPosition, which stacks the buttons and offsets resize. Every
 * field is static and shared by all callers, and panel3, resize, Btns and parentStartY must be
 * assigned before checkHeight runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;

public class CommonManager: MonoBehaviour
{
	public static Sprite[] dress = new Sprite[8];
	public static Sprite[] donut = new Sprite[7];
	public static int[] levelCoin = new int[]{25,30,10,50,15,100,20,20,5,5,10};
	public static int curLevel = -1;
	public static string[] levelsComplete = new string[18];
	public static int curCoinCounter = 0;
	public static GameObject panel3;
	public static GameObject resize;
	public static GameObject[] Btns;
	public static Sprite[] panel3props;
	public static float btnHeight;
	public static float btnSpace;
	public static float parentStartY;
	public static bool isDoorOpened = false;
	public static bool isClaimed = false;
	public static int curCharId = 0;

	public static int curMenu = 0;
	/// <summary>
	/// checkHeight stores the measured rects of Btns here, so Btns may hold at most four buttons.
	/// </summary>
	public static Rect[] pos = new Rect[4];
	public static int[] jars = new int[6];
	public static bool[] isMenuStepComplete = new bool[4];
	public static int[] winnersOrder = new int[3];
	public static int[] charSprIds = new int[3];
	public static int[] popupImgSprIds = new int[2];
	public static int charID = 1;
	public static int[] curLGrade = new int[6];
	public static int[] maxTargets = new int[]{100,200,300,400,500,500};
	public static int[] maxParts = new int[]{2,3,4,4,4,4};
	public static int[] maxWait = new int[]{60,55,50,45,40,50};
	public static int currentLevel = 1;
	public static int curTarget = 0;
	public static int levelCount = 1;
	public static bool[] IsLevelCompleted = new bool[6];
	public static int[] LevelTargets = new int[]{350,500,1000,1500,2000,5000};
	public static int curTargetLevel = 0;
	public static bool isDonutReady = false;
	public static string GameMode;

	/// <summary>
	/// Fills ary[0..maxN-1] with a random permutation of 0..maxN-1 by drawing and removing entries
	/// from a pool, so no value repeats. ary must hold at least maxN elements and is changed in
	/// place; maxN 3 can give {2,0,1}.
	/// </summary>
	public static int[] GenerateRandArray1(int[] ary, int maxN)
	{
		int n = 0;
		List<int> list = new List<int>();
		for(int i = 0; i < maxN; i++)
		{
			list.Add(i);
		}
		for(int j = 0; j < maxN; j++)
		{
			n = Random.Range(0, list.Count);
			ary[j] = list[n];
			list.RemoveAt(n);
		}
		return ary;
	}

	public static GameObject SetSprite(GameObject obj, Sprite spr, float ratio = 100f)
	{
		float x, y;
		
		obj.GetComponent<Image>().sprite = spr;
		// Size is the sprite's world bounds times ratio, so a sprite 1.5 units wide at ratio 100
		// becomes 150 wide.
		x = spr.bounds.size.x * ratio;
		y = spr.bounds.size.y * ratio;
		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
		
		return obj;
	}
	
	public static GameObject CreateGameObject(GameObject obj, Sprite spr, Vector3 pos, Transform parentObj, int itemID = 0, float ratio = 100f, int groupID = 0)
	{
		GameObject newObj = Instantiate(obj, pos, Quaternion.identity);
		newObj.transform.SetParent(parentObj);
		// SetParent keeps the world transform by default, which can change localScale, so the
		// scale is assigned after parenting.
		newObj.transform.localScale = obj.GetScale();
		
		ObjManager newObjScript = newObj.GetComponent<ObjManager>();
		if(newObjScript != null)
		{
			newObjScript.myID = itemID;
			newObjScript.myGroup = groupID;
		}
		
		newObj.name = itemID.ToString();
		newObj.SetActive(true);
		
		return SetSprite(newObj, spr, ratio);
	}
	
	/// <summary>
	/// Greedily splits totalValue starting from the last denomination, so moneyVal must be
	/// ascending, with moneySprs aligned to it by index. Values {1,5,10} and 27 give 10,10,5,1,1,
	/// and any remainder below moneyVal[0] is dropped. Each piece stores its value as itemID and
	/// its denomination index as groupID.
	/// </summary>
	public static GameObject[] GenerateMoney(int totalValue, GameObject runTimeObj, Sprite[] moneySprs, int[] moneyVal, Transform parentObj, float spriteRatio = 100f)
	{
		List<GameObject> parts = new List<GameObject>();
		
		for(int i = moneyVal.Length - 1; i >= 0; i--)
		{
			if(totalValue <= 0)
			{
				break;
			}
			while (totalValue >= moneyVal[i])
			{
				totalValue -= moneyVal[i];
				
				Vector3 pos = parentObj.transform.position;
				// Integer Random.Range excludes the upper bound, so each offset is -1 or 0.
				float x = Random.Range(-1, 1);
				float y = Random.Range(-1, 1);
				pos = new Vector3(pos.x + x, pos.y + y, pos.z);
				
				parts.Add(CreateGameObject(runTimeObj, moneySprs[i], pos, parentObj, moneyVal[i], spriteRatio, i));
			}
		}
		return parts.ToArray();
	}
	
	public static Animator EyeControl(Animator ac, string stateName)
	{
		// Starts the state only when layer 0 is not already in it, so calling this every frame
		// does not restart the animation.
		if(ac.GetCurrentAnimatorStateInfo(0).IsName(stateName))
		{
			return ac;
		}
		else
		{					
			ac.Play(stateName); 
		}
		return ac;
	}
	
	public static void AddCoins(int n)
	{
		// Read-modify-write of the CoinCount key, which defaults to 0; no bounds are applied.
		int curCoins = PlayerPrefs.GetInt("CoinCount", 0);
		curCoins+=n;
		PlayerPrefs.SetInt("CoinCount", curCoins);
	}
	
	public static void RemoveCoins(int n)
	{
		int curCoins = PlayerPrefs.GetInt("CoinCount", 0);
		curCoins-=n;
		PlayerPrefs.SetInt("CoinCount", curCoins);
	}
	
	/// <summary>
	/// Completion is a string of '0'/'1' characters stored under levelName, and the static
	/// levelsComplete is rebuilt from it. Setting n 1 turns "000" into "010". n must be below the
	/// stored length, so AddLevels must have created the slot first.
	/// </summary>
	public static void UpdateLevels(string levelName, int n)
	{
		print("n values----------------->"+n);
		string str = string.Empty;
		
		str = PlayerPrefs.GetString(levelName);
		
		levelsComplete = new string[str.Length];
	
		for(int i = 0; i < str.Length; i++)
		{
			levelsComplete[i] = str[i].ToString();
		}
		levelsComplete[n] = "1";
		
		str = string.Empty;
		
		for(int j = 0; j < levelsComplete.Length; j++)
		{
			str+=levelsComplete[j];
		}
		
		PlayerPrefs.SetString(levelName, str);

		print("STR "+str);
	}
	
	/// <summary>
	/// Appends levelCount '0' characters to the stored flag string. A missing key reads as empty,
	/// so a first call with 3 stores "000", and a later call with 2 turns "010" into "01000".
	/// </summary>
	public static void AddLevels(string levelName, int levelCount)
	{
		string str = string.Empty;
		
		str = PlayerPrefs.GetString(levelName);
		
		levelsComplete = new string[str.Length + levelCount];
		
		for(int i = 0; i < levelsComplete.Length; i++)
		{
			if(i<str.Length)
				levelsComplete[i] = str[i].ToString();
			else levelsComplete[i] = "0";

		}
	
		str = string.Empty;
		
		for(int j = 0; j < levelsComplete.Length; j++)
		{
			str+=levelsComplete[j];
		}
		
		PlayerPrefs.SetString(levelName, str);

		print("Add Level str "+str);
	}

	/// <summary>
	/// Fixes the width at 130 and derives the height from the sprite's aspect ratio, rounded down;
	/// a 2x1 unit sprite gives 130 by 65.
	/// </summary>
	public static GameObject SetSpriteG(GameObject obj, Sprite spr, GameObject _panel3, GameObject _resize, GameObject[] _Btns)
	{
		float x, y, z;
		
		obj.GetComponent<Image>().sprite = spr;
		x = spr.bounds.size.x * 130f;
		y = spr.bounds.size.y * 130f;
		z = x/y;
		
		for(int i=0; x>130f; x--)
		{
		}
		x = 130f;
		y = x/z;
		y = Mathf.Floor (y);
		
		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
		
		return obj;
	}

	/// <summary>
	/// Shrinks the width by one and recomputes the height from the old aspect ratio, rounded down,
	/// so 200x100 becomes 199x99.
	/// </summary>
	public static GameObject resizeButtons(GameObject obj, Rect rect)
	{
		float x, y, z;

		x = rect.width;
		y = rect.height;
		z = x/y;

		x--;
		y = x/z;

		y= Mathf.Floor (y);


		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);

		return obj;

	}

	public static void checkHeight()
	{
		float total_height = 0;
		
		for(int i=0; i<Btns.Length; i++)
		{
			pos[i] = Btns[i].GetComponent<RectTransform> ().rect;
			total_height += pos[i].height;
		}
		
		btnHeight = total_height;
		
		// Leaves 77 out of the panel height and splits the free height into Btns.Length+1 equal
		// gaps. For a 477-high panel with three 100-high buttons: (477-77-300)/4 = 25.
		btnSpace = (panel3.GetComponent<RectTransform>().rect.height - 77 - btnHeight)/(Btns.Length+1);
		
		// The fit test reserves 3 units per gap; in the example 300 fits under 400-12 = 388, so
		// setPosition runs.
		float remainingHeight = panel3.GetComponent<RectTransform>().rect.height - 77 - (Btns.Length+1)*3;
		
		if (total_height > remainingHeight)
		{
			for(int i=0; i<Btns.Length; i++)
			{
				// Buttons that are too tall shrink by one each, and the measurement repeats
				// recursively until they fit.
				resizeButtons(Btns[i], pos[i]);
			}
			checkHeight();
		}
		
		else
		{
			setPosition();
		}
		
	}

	public static void setPosition()
	{
		// The first button's top sits at y 0; each following button sits below the previous one by
		// half of each height plus btnSpace.
		Btns[0].transform.localPosition = new Vector3(0f, -(Btns[0].GetComponent<RectTransform>().rect.height/2), 0f) ;
		
		for(int i = 1; i<Btns.Length; i++)
		{	
			float posY = Btns[i-1].GetComponent<RectTransform>().anchoredPosition.y - (Btns[i-1].GetComponent<RectTransform>().rect.height/2 + btnSpace + Btns[i].GetComponent<RectTransform>().rect.height/2);
			Btns[i].transform.localPosition = new Vector3(0f, posY, 0f);
			
		}
		
		// R is half of the height left after the buttons and inner gaps, used to centre the
		// column. In the example R = (400-(300+50))/2 = 25, so resize moves to parentStartY-25.
		float R = ((panel3.GetComponent<RectTransform>().rect.height - 77) - (btnHeight + btnSpace*(Btns.Length-1)))/2;
		resize.transform.localPosition = new Vector3(0f, parentStartY - R, 0f);
		
	}
}
