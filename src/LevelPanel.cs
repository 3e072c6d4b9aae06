/*
 * Draws one page of the level-select grid from saved progress. Button i on page panelIndex stands
 * for level i + 1 + panelIndex * 20, and it is unlocked when that number is no higher than the
 * saved Level value. NextPanel and PrePanel move within 0..maxPanelIndex and redraw. LoadLevel
 * saves the chosen level under CurrentLevel and loads the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour {

	int panelIndex;
	public GameObject[] _itemList;
	public Sprite lockBg,openBg;
	public Sprite[] starBg;
	public GameObject loading;

	public int maxPanelIndex;
	public Text pageText;

	// Use this for initialization
	void Start () {
		// An unset key reads as 0, so raising it to 1 keeps the first level open on a first run.
		if (PlayerPrefs.GetInt ("Level") == 0) {
			PlayerPrefs.SetInt ("Level", 1);
		}

		LoadLevelInfo ();
	}
	
	// Update is called once per frame
	void Update () {
		// The counter is 1-based: panelIndex 0 with maxPanelIndex 2 shows "1/3".
		pageText.text = (panelIndex + 1).ToString () + "/" + (maxPanelIndex + 1).ToString ();
	}

	void LoadLevelInfo () {
		int levelActive = PlayerPrefs.GetInt ("Level");
		for (int i = 0; i < _itemList.Length; i++) {
			// Example: on page 1, button 4 is level 25 and opens only when Level is 25 or more.
			if (levelActive >= (i+1) + panelIndex * 20 ){
				_itemList[i].GetComponent<Image>().sprite = openBg;
				_itemList[i].transform.FindChild("Text").GetComponent<Text>().enabled = true;
				_itemList[i].transform.FindChild("Text").GetComponent<Text>().text = (i+1 + panelIndex * 20).ToString();
				int starNum = PlayerPrefs.GetInt("Star" + (i+1 + panelIndex * 20).ToString());
				// A saved star count n selects starBg[n - 1]. A count of 0, which is also what a
				// missing key gives, hides the star image.
				if(starNum > 0){
					_itemList[i].transform.FindChild("Star").GetComponent<Image>().enabled = true;
					_itemList[i].transform.FindChild("Star").GetComponent<Image>().sprite = starBg[starNum - 1];
				}else{
					_itemList[i].transform.FindChild("Star").GetComponent<Image>().enabled = false;
				}
			}else{
				_itemList[i].GetComponent<Image>().sprite = lockBg;
				_itemList[i].transform.FindChild("Text").GetComponent<Text>().enabled = false;
				_itemList[i].transform.FindChild("Star").GetComponent<Image>().enabled = false;
			}
		}

	}

	public void NextPanel () {
		if (panelIndex < maxPanelIndex) {
			panelIndex++;
			LoadLevelInfo();
		}
	}

	public void PrePanel () {
		if (panelIndex > 0) {
			panelIndex--;
			LoadLevelInfo();
		}
	}

	public void LoadLevel (int _index) {
		// The level checked and saved is _index + panelIndex * 20, so 5 on page 1 is level 25. A
		// locked level is ignored.
		if (_index + panelIndex * 20 <= PlayerPrefs.GetInt ("Level")) {
			PlayerPrefs.SetInt ("CurrentLevel", _index + panelIndex * 20);

			loading.SetActive(true);

			Application.LoadLevel ("Game");
		}
	}
}
