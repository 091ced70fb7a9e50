/*
 * Runs the pod selection menu. The object turns toward the chosen pod and the menu shows that
 * pod's name, its stat bars and either a play or a buy button, and it starts the race. Start
 * builds the names and stat bar references and then refreshes the display through
 * ChangeCharacteristic. NextPod, PrevPod and the IAP purchase callbacks use the same refresh path.
 * currentState records which overlay is open, and NoInternetRoot also sets it, so Escape in Update
 * closes the topmost one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour 
{
	public static MainMenu Single;
	public enum State
	{
		None,
		openSettings,
		openAdsPopup,
		openNoInternet
	}
	/// <summary>
	/// Read by the Escape handler in Update, so it must match whichever overlay is actually
	/// visible.
	/// </summary>
	public State currentState;

	public static int changePod;
	public UILabel NamePodsLabel;
	public UILabel speedLabel;
	public UILabel accelerationLabel;
	public UILabel handlingLabel;
	public UILabel startLabel;
	public UILabel buyLabel;
	public List<GameObject> pods;
	/// <summary>
	/// Start rebuilds this list with three localized names, and it is indexed by currentPodNum
	/// alongside pods, so pods should hold no more than three entries.
	/// </summary>
	public List<string> namePods;
	public GameObject playBTN;
	public GameObject buyBTN;
	int currentPodNum;
	public GameObject speedCharacteristic;
	public GameObject accelerationCharacteristic;
	public GameObject handlingCharacteristic;
	GameObject accelerationSliderBack;
	GameObject handlingSliderBack;
	GameObject speedSliderBack;
	public GameObject lockIcon;
	public GameObject removeAdsBTN;
	
	public GameObject settingsPanel;
	public GameObject CharacteristicsPanel;
	float CharacteristicsPanelPositionX;
	public bool isOpenSettings;
	public GameObject borderPanel;


	void Awake()
	{
		// currentPodNum is still 0 here, so the view starts aimed at the first pod instead of
		// swinging to it on the first frame.
		transform.LookAt(pods[currentPodNum].GetComponent<PodInMenu>().lookAtThis.transform.position);
	}

	void Start()
	{

		if(Single==null)
		{
			Single=this;
		}
		isOpenSettings=false;
		currentState=State.None;
		// The list must be filled before AddAllLabel and ChangeCharacteristic run, because both
		// index it.
		namePods = new List<string>();
		namePods.Add(Words.GetWords("pod1"));
		namePods.Add(Words.GetWords("pod2"));
		namePods.Add(Words.GetWords("pod3"));
		CharacteristicsPanelPositionX = CharacteristicsPanel.transform.localPosition.x;
		currentPodNum = 0;
		AddAllLabel();
		speedSliderBack=speedCharacteristic.transform.FindChild("speedSliderBack").gameObject;
		accelerationSliderBack=accelerationCharacteristic.transform.FindChild("accelerationSliderBack").gameObject;
		handlingSliderBack=handlingCharacteristic.transform.FindChild("handlingSliderBack").gameObject;
		ChangeCharacteristic();
		// A stored flag of 1 hides the remove-ads button from the start.
		if(PlayerPrefs.GetInt("ads")==1)
		{
			SuccessInapp();
		}
	}

	void OnEnable()
	{
		IAP.fail+=FailInapp;
		IAP.successBuy += SuccessInapp;
		IAP.purchaseComplete += UnlockPods;
		// Border restarts itself every 2 seconds until OnDisable stops it.
		StartCoroutine(Border());
	}
	
	void OnDisable()
	{
		IAP.fail-=FailInapp;
		IAP.successBuy -= SuccessInapp;
		IAP.purchaseComplete -= UnlockPods;
		StopAllCoroutines();
	}
	void UnlockPods(string _id)
	{
		print(_id);
		// Product ids map to fixed slots: "Buy pod 1" unlocks pods[1] and "Buy pod 2" unlocks
		// pods[2]. The saved key is "isBuyPods" plus the pod's numberPod, so a numberPod of 2
		// stores isBuyPods2 = 1.
		if(_id=="Buy pod 1")
		{
			PlayerPrefs.SetInt("isBuyPods"+pods[1].GetComponent<Pod>().numberPod,1);
			pods[1].GetComponent<PodInMenu>().CheckBuy();
			CheckIsLockPod();
		}
		if(_id=="Buy pod 2")
		{
			PlayerPrefs.SetInt("isBuyPods"+pods[2].GetComponent<Pod>().numberPod,1);
			pods[2].GetComponent<PodInMenu>().CheckBuy();
			CheckIsLockPod();
		}
		if(_id=="Remove Ads")
		{
			SuccessInapp();
		}
	}
	void FailInapp()
	{
		
	}
	void SuccessInapp()
	{
		removeAdsBTN.SetActive(false);	
	}
	
	void Update()
	{
		// The Lerp factor of deltaTime*3 closes about 5% of the remaining angle per frame at 60
		// fps, so the view eases toward the pod instead of snapping.
		Quaternion rotation = Quaternion.LookRotation(pods[currentPodNum].GetComponent<PodInMenu>().lookAtThis.transform.position-transform.position, Vector3.up);
		transform.rotation=Quaternion.Lerp(transform.rotation,rotation,Time.deltaTime*3);

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// With no overlay open, Escape quits; otherwise it closes only the overlay named by
			// currentState.
			switch(currentState)
			{
			case State.None: 
				Application.Quit();
				break;
			case State.openAdsPopup:
				AskRemoveAds.Instance.CloseAskWindow();
				break;
			case State.openNoInternet:
				NoInternetRoot.Instance.CloseNoInternetWindow();
				break;
			case State.openSettings:
				CloseSettings();
				break;
			}
		}
	}

	void AddAllLabel()
	{
		NamePodsLabel.text = namePods[currentPodNum];
		speedLabel.text= Words.GetWords("speed");
		accelerationLabel.text=Words.GetWords("acceleration");
		handlingLabel.text=Words.GetWords("handling");
		startLabel.text=Words.GetWords("start");
		buyLabel.text=Words.GetWords("buy");
	}
	
	public void NextPod()
	{
		// Stepping stops at the list ends instead of wrapping, but the ask-window check and the
		// refresh still run.
		if(currentPodNum<pods.Count-1)
		{
			currentPodNum++;
		}
		GameObject.Find("askRemoveAds").GetComponent<AskRemoveAds>().CheckToShowAskWindow();
		ChangeCharacteristic();
	}
	
	public void PrevPod()
	{
		if(currentPodNum>0)
		{
			currentPodNum--;
		}
		GameObject.Find("askRemoveAds").GetComponent<AskRemoveAds>().CheckToShowAskWindow();
		ChangeCharacteristic();
	}
	void ChangeCharacteristic()
	{
		CheckIsLockPod();
		ChangeSpeedCharacteristic();
		ChangeAccelerationCharacteristic();
		ChangeHandlingCharacteristic();
		NamePodsLabel.text=namePods[currentPodNum];
	}
	
	void ChangeSpeedCharacteristic()
	{
		// All segments are hidden first, then the first N are made opaque, where N is the pod's
		// speed. Children must be named "1", "2" and so on, and N must not exceed their count; a
		// speed of 3 lights "1" to "3".
		for(int i=0;i<speedSliderBack.transform.childCount;i++)
		{
			speedSliderBack.transform.FindChild((i+1).ToString()).GetComponent<UI2DSprite>().color = new Color(1,1,1,0);
		}
		for(int i=0;i<pods[currentPodNum].GetComponent<Pod>().speed;i++)
		{
			speedSliderBack.transform.FindChild((i+1).ToString()).GetComponent<UI2DSprite>().color = new Color(1,1,1,1);
		}
	}
	
	void ChangeAccelerationCharacteristic()
	{
		for(int i=0;i<accelerationSliderBack.transform.childCount;i++)
		{
			accelerationSliderBack.transform.FindChild((i+1).ToString()).GetComponent<UI2DSprite>().color = new Color(1,1,1,0);
		}
		
		for(int i=0;i<pods[currentPodNum].GetComponent<Pod>().acceleration;i++)
		{
			accelerationSliderBack.transform.FindChild((i+1).ToString()).GetComponent<UI2DSprite>().color = new Color(1,1,1,1);
		}
	}
	
	void ChangeHandlingCharacteristic()
	{
		for(int i=0;i<handlingSliderBack.transform.childCount;i++)
		{
			handlingSliderBack.transform.FindChild((i+1).ToString()).GetComponent<UI2DSprite>().color = new Color(1,1,1,0);
		}
		
		for(int i=0;i<pods[currentPodNum].GetComponent<Pod>().handling;i++)
		{
			handlingSliderBack.transform.FindChild((i+1).ToString()).GetComponent<UI2DSprite>().color = new Color(1,1,1,1);
		}
	}
	public void StartGame()
	{
		print(currentPodNum);
		// The index is saved under "changePod" for the race, which loads through loadingScene with
		// LoadingScene.sceneName naming the target.
		PlayerPrefs.SetInt("changePod",currentPodNum);
		LoadingScene.sceneName = "Level";
		SceneManager.LoadSceneAsync("loadingScene");
	}
	
	static string Price(int num)
	{
		if(IAP.isInitialized)
		{
			// The pod index doubles as the product index in the store catalogue; before IAP is
			// initialized, a fixed label is returned instead.
			return IAP.m_Controller.products.all[num].metadata.localizedPriceString;
		}
		
		return "2.99$";
	}
	
	public void BuyPod()
	{
		if (InternetChecker.internetState) 
		{
			print (currentPodNum);
			// A purchase is attempted only when InternetChecker reports a connection; otherwise
			// the no-internet window opens and takes over Escape.
			IAP.buyButton (currentPodNum);
			print ("restore");
		} 
		else 
		{
			NoInternetRoot.Instance.OpenNoInternetWindow ();
		}
	}
	
	void CheckIsLockPod()
	{
		if(pods[currentPodNum].GetComponent<PodInMenu>().isLock)
		{
			playBTN.SetActive(false);
			buyBTN.SetActive(true);
			lockIcon.SetActive(true);
			// Only locked pods show the buy button, so the price text is refreshed each time one
			// is selected.
			buyLabel.text =Words.GetWords("buy") +" "+ Price(currentPodNum);
		}
		else
		{
			playBTN.SetActive(true);
			buyBTN.SetActive(false);
			lockIcon.SetActive(false);
		}
	}
	
	public void RemoveADS()
	{
		if (InternetChecker.internetState) 
		{
			IAP.buyButton (0);
		} 
		else 
		{
			NoInternetRoot.Instance.OpenNoInternetWindow ();
		}
	}

	public void OpenSettings()
	{
		isOpenSettings=true;
		currentState=State.openSettings;
		GameObject.Find("askRemoveAds").GetComponent<AskRemoveAds>().CheckToShowAskWindow();
		settingsPanel.GetComponent<UIPanel>().alpha=1;
		// The panel nudges 50 units left over 0.2 s, then after that delay slides out to x = 2500
		// over 0.5 s.
		LeanTween.moveLocalX(CharacteristicsPanel,CharacteristicsPanelPositionX-50,0.2f);
		LeanTween.moveLocalX(CharacteristicsPanel,2500,0.5f).setDelay(0.2f);
	}
	public void CloseSettings()
	{
		isOpenSettings=false;
		currentState=State.None;
		GameObject.Find("askRemoveAds").GetComponent<AskRemoveAds>().CheckToShowAskWindow();
		settingsPanel.GetComponent<UIPanel>().alpha=0;
		// Pending tweens are cancelled first so that the still-delayed slide-out from OpenSettings
		// cannot override the return.
		LeanTween.cancel(CharacteristicsPanel);
		LeanTween.moveLocalX(CharacteristicsPanel,CharacteristicsPanelPositionX-50,0.5f);
		LeanTween.moveLocalX(CharacteristicsPanel,CharacteristicsPanelPositionX,0.2f).setDelay(0.5f);
	}
	IEnumerator Border()
	{
		// Alpha fades from 1 to 0 over one second, then from 0 to 1 over the next, which matches
		// the two-second wait before the next cycle.
		LeanTween.value(borderPanel, ShineBorder, 1,0,1);
		LeanTween.value(borderPanel, ShineBorder, 0,1,1).setDelay(1);
		yield return new WaitForSeconds (2f);
		StartCoroutine(Border());

	}
	void ShineBorder(float _val)
	{
		borderPanel.GetComponent<UIWidget>().alpha=_val;
	}
}
