/*
 * Runs the prize cabinet screen. It loads the 3D cabinet for the current scene type, grays out and
 * locks prizes the player does not own, and moves the camera between four prize groups. Clicking
 * an owned prize lifts it toward the camera and opens a sell panel, which blocks further clicks
 * and paging until it is closed. A sale turns one copy into coins, but only when there is more
 * than one copy and more copies than the group level. The reward strip shows which of the current
 * group's rewards its level has reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrizeCabinetScene : MonoBehaviour {
	
	/// <summary>
	/// Read once in Start to pick the group shown first.
	/// </summary>
	public static int GroupIndex = 1;

	/// <summary>
	/// Camera position for each group number, keyed 1 to 4.
	/// </summary>
	Dictionary<int, Vector3> m_CameraPos = new Dictionary<int, Vector3> () {
		{ 1,new Vector3(-1.75f ,0.52f, 0.7f ) },
		{ 2,new Vector3(-0.92f ,0.52f, 0.7f)  },
		{ 3,new Vector3( 0.205f,  0.52f, 0.7f ) },
		{ 4,new Vector3(  0.79f,  0.52f, 0.7f)  },
	};

	public Camera Camera;
	public Shader GrayShader;
	
	public Transform CanvasTrasnform;

	public GameObject SellControl;
	public Animator UIAnimator;


	public Button NextBtn;
	public Button PrevBtn;
	public Button SellButton;

	public Text RewardTitleText;
	public Text RewardDescText;
	public Text PriceText;

	public Image RewardIconImage;

	public Transform Transform_3D;
	public Transform Transform_RewardItems ;
	public PrizeCabinetRescoures _PrizeCabinetRescoures;

	int curGroupID = 1;
	string curItemID;

	PrizeShowInCabinet lastClickedPrize;

	bool isShow;

	// Use this for initialization
	void Start () {
		curGroupID = GroupIndex;

		// Clears the play scene's static instance while the cabinet is open.
		PlayScene.instance = null;

		Camera.transform.position = m_CameraPos [curGroupID];

        CollectData.Get().ClickToEnterTheCollectionRoomOfTheNumberOfTimes++;
        CollectData.Get().Save();


        List<string> cabinet3DIndex = new List<string>();
        foreach (var item in SceneData.GetSceneData().MyPrizes)
        {
            // Keys take the form PRIZE_group_item and are compared with the display node names in
            // the cabinet prefab.
            string prize_key = "PRIZE_" + item.GroupID + "_" + item.ItemID;
            cabinet3DIndex.Add(prize_key);
        }


        // The prefab is loaded from Resources under Cabinet/ plus the scene type name, for example
        // Cabinet/Farm.
        GameObject prizeCabinet = GameObject.Instantiate(Resources.Load<GameObject>(string.Format("Cabinet/{0}", PlayerData.CurPlayerData._SceneType.ToString())));

        Transform_3D = prizeCabinet.transform;
        _PrizeCabinetRescoures = prizeCabinet.GetComponent<PrizeCabinetRescoures>();

        // Each child's name is compared with the owned keys, and its first child holds the prize
        // mesh. Rotation is turned off for every mesh. A mesh with no owned key gets the gray
        // shader and is locked against clicks.
        for (int i = 0; i < Transform_3D.childCount; i++)
        {
            Transform_3D.GetChild(i).GetChild(0).GetComponent<RotateY>().enabled = false;
            if (!cabinet3DIndex.Contains(Transform_3D.GetChild(i).name))
            {
                Transform_3D.GetChild(i).GetChild(0).GetComponent<MeshRenderer>().material.shader = GrayShader;

                Transform_3D.GetChild(i).GetChild(0).GetComponent<PrizeShowInCabinet>().Locked = true;
            }
        }

		UpdateReward(curGroupID.ToString());

		UpdateUI();
	}

	void Update()
	{
        // The camera covers 10% of the remaining distance each frame. Clicks are read only once it
        // is within 0.02 of the group's position.
        Camera.transform.position = Vector3.Lerp(Camera.transform.position, m_CameraPos[curGroupID], 0.1f); 
		if (Vector3.Distance(Camera.transform.position, m_CameraPos[curGroupID]) <= 0.02f) {
			DetectionInput();
		}
	}

	void DetectionInput()
	{
		// No selection is made while the sell panel is open.
		if (isShow) {
			return;
		}
		if (Input.GetMouseButtonUp (0)) {
			Ray ray = UnityEngine.Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray , out hit)){

				if (hit.transform.tag == "PRIZE_SHOW_IN_CABINET") {

					PrizeShowInCabinet _PrizeShowInCabinet = hit.transform.GetComponent<PrizeShowInCabinet> ();

					// Locked prizes ignore clicks, and selecting a new prize drops the previous
					// selection.
					if (!_PrizeShowInCabinet.Locked) {
						if (lastClickedPrize != null) {
							lastClickedPrize.BeClicked = false;
						}

						_PrizeShowInCabinet.BeClicked = true;

						curItemID = _PrizeShowInCabinet.ItemID;

						lastClickedPrize = _PrizeShowInCabinet;

						ShowSellControl (true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Tints every Graphic under node white when lit and gray otherwise, to show a button's enabled
	/// state.
	/// </summary>
	void LightButton(Transform node, bool light)
	{
		Graphic[] graphicUIs = node.GetComponentsInChildren<Graphic> ();

		Color lightColor = light ? Color.white : Color.gray;
		foreach (Graphic item in graphicUIs) {
			item.color = lightColor;
		}
	}

    void UpdateReward(string groupID)
    {
        // Rewards whose index is below the group level are lit. With level 2 and four rewards,
        // items 0 and 1 are white and items 2 and 3 are gray.
        int groupCount = SceneData.GetSceneData().GetPrizeGroupLevel(curGroupID.ToString());

        RewardTitleText.text = LocalizationHelper.GetLocalizationString(GameSetting.PrizeRewards[PlayerData.CurPlayerData._SceneType][groupID].Title);
        RewardDescText.text = LocalizationHelper.GetLocalizationString(GameSetting.PrizeRewards[PlayerData.CurPlayerData._SceneType][groupID].Desc);

        // Icons are indexed by group number minus one.
        RewardIconImage.sprite = _PrizeCabinetRescoures.RewardIcons[Helper.GetIntNumber(groupID) - 1];

        for (int i = 0; i < GameSetting.PrizeRewards[PlayerData.CurPlayerData._SceneType][groupID].Rewards.Count; i++)
        {
            if (i <= groupCount - 1)
            {
                Transform_RewardItems.GetChild(i).GetComponent<Image>().color = Color.white;
                RewardDescText.text = LocalizationHelper.GetLocalizationString(GameSetting.PrizeRewards[PlayerData.CurPlayerData._SceneType][groupID].Desc);
            }
            else
            {
                Transform_RewardItems.GetChild(i).GetComponent<Image>().color = Color.gray;
            }
        }
    }

	void UpdateUI()
	{
		// Prev is disabled on group 1, and Next on the last group.
		if (curGroupID == 1) {
			PrevBtn.interactable = false;
		} else if (curGroupID == GameSetting.PRIZE_TOTAL_GROUP) {
			NextBtn.interactable = false;
		} else {
			PrevBtn.interactable = true;
			NextBtn.interactable = true;
		}
	}

	void StoreData()
	{
        // Leaving, pausing or quitting saves achievement data through this method.
        AchievementData.Current().Save();
		
	}

	//SellControl
	void ShowSellControl(bool show)
	{
        isShow = show;

		// The main UI animator hides while the sell panel shows, and shows again when it hides.
		UIAnimator.SetBool ("HIDE", show);
		if (show) {

			SellControl.GetComponent<Animator>().SetBool("HIDE",false);

			int prizeCount = SceneData.GetSceneData().GetPrizeCount(curGroupID.ToString() ,curItemID);
			int groupCount = SceneData.GetSceneData().GetPrizeGroupLevel(curGroupID.ToString());
            Debug.Log("cur group level " + groupCount);
            // Price is (7 - item number) * 2, so item 1 sells for 12 coins and item 6 for 2.
            PriceText.GetComponent<Text>().text = ((7 - Helper.GetIntNumber(curItemID)) * 2).ToString();

			// Selling needs more than one copy and more copies than the group level: 3 copies at
			// level 2 can be sold, but 2 copies at level 2 cannot.
			if (prizeCount > 1 && prizeCount > groupCount) {

                SellButton.interactable = true;
                LightButton(SellButton.transform , true);
			} else {
                SellButton.interactable = false;
                LightButton(SellButton.transform, false);
			}
            CollectData.Get().ClickOnTheCollectionToSeeTheNumberOfDetails ++;
            CollectData.Get().Save();
		} else {
			
			SellControl.GetComponent<Animator>().SetBool("HIDE",true);

			if (lastClickedPrize != null) {
				lastClickedPrize.BeClicked = false;
			}
		}

	}

	public void Btn_Back()
	{
		StoreData();
		MySceneManager.Get().JoinScene ("Play" ,true);
	}
	/// <summary>
	/// OnLeft pages forward and OnRight pages back, each only when that button is interactable and
	/// no panel is open.
	/// </summary>
	void OnLeft()
	{
		if (NextBtn.interactable && !isShow) {
			Btn_Next();
		}
	}

	void OnRight()
	{
		if (PrevBtn.interactable && !isShow) {
			Btn_Prev();
		}
	}

	public void Btn_Next()
	{
		if (curGroupID < GameSetting.PRIZE_TOTAL_GROUP) {
			curGroupID ++;
		}
		
		UpdateUI();
		UpdateReward (curGroupID.ToString());
	}

	public void Btn_Prev()
	{
		if (curGroupID > 0) {
			curGroupID --;
		}
		UpdateUI();
		UpdateReward (curGroupID.ToString());
	}

    public void Btn_SellControl_Sell()
    {
        // The rule is checked again on the stored entry, because the panel can stay open across
        // several sales.
        MyGetPrize myGetData = SceneData.GetSceneData().GetPrizeData(curGroupID.ToString(), curItemID);
        int curGroupCount = SceneData.GetSceneData().GetPrizeGroupLevel(curGroupID.ToString());
        if (myGetData != null && myGetData.Count > 1 && myGetData.Count > curGroupCount)
        {
            PlayerData.CurPlayerData.CoinCount += (7 - Helper.GetIntNumber(curItemID)) * 2;

            // The count is lowered on the stored prize entry, and the 3D label is then updated
            // through SendMessage to MyMesgUpdateCount.
            myGetData.Count--;

            MySceneManager.Get().ShowBuySuccess(ShopItemType.Coin, (7 - Helper.GetIntNumber(curItemID)) * 2, new Vector3(0, -300, 0), true);
            lastClickedPrize.SendMessage("MyMesgUpdateCount", myGetData.Count);


            // The button turns off as soon as the rule fails: at level 2, selling from 3 copies
            // leaves 2 and disables it.
            if (myGetData.Count <= 1 || myGetData.Count <= curGroupCount)
            {
                SellButton.interactable = false;
                LightButton(SellButton.transform, false);
            }

            AchievementManager.Instance.RecordAchievement(AchievementType.Prize_Sell_Count, 1, false);

            // The reward strip is redrawn after each sale.
            UpdateReward(curGroupID.ToString());

            CollectData.Get().SaleOfCollectionTimes++;
            CollectData.Get().Save();
			// An analytics event logs the new balances, the remaining count and the group level.
			ZENVETOAnalyticsManager.LogAppEvent ("SaleCollection", 
				new ZENVETOAnalyticsParameter("Coins", PlayerData.CurPlayerData.CoinCount),  
				new ZENVETOAnalyticsParameter("Jewel", PlayerData.CurPlayerData.JewelCount),  
				new ZENVETOAnalyticsParameter("PrizeCount",myGetData.Count),
				new ZENVETOAnalyticsParameter("GroupLevel",curGroupCount)); 
        }
		
    }

	public void Btn_SellControl_Close()
	{
		ShowSellControl (false);
	}

	void OnApplicationPause(bool pause)
	{
		// Data is saved only when the app pauses, not when it resumes.
		if (pause) {
			StoreData();
		}
	}

	void OnApplicationQuit()
	{
		StoreData();
	}
}
