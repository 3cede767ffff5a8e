/*
 * Holds the selectable effects and the current index, and UiRefresh shows the selected effect's
 * name in this object's GUIText.
 */
using UnityEngine;

public class particleFxTest : MonoBehaviour {
	
	public int selected = 3;
	public GameObject[] selectorArr;
	public GameObject UpdateUI;


									RaycastHit myhit;
									Ray myray;

	void UiRefresh () {
		
	 	UpdateUI=selectorArr[selected] ;
		
		guiText.text= UpdateUI.name;
		
	}
}
