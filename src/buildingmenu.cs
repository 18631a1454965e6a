/*
 * Rebuilds the building list each time the menu is enabled: it clears old entries, resets the
 * scroll view, then spawns one item per id line in the building text resource, with the icon and
 * price taken from the game manager's tech data. If the currently selected building is not among
 * those ids, the selection falls back to 1001.
 */
using UnityEngine;

public class buildingmenu : MonoBehaviour {
	
	public UIGrid grid;
	
	
	void OnEnable () {
		foreach(Transform child in grid.transform)
   		{
   			Destroy(child.gameObject);
   		}
   				
					grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		grid.transform.parent.GetComponent<UIPanel>().clipOffset=new Vector2(0,0);
					grid.transform.parent.localPosition = new Vector3(0, 64, 0);
					grid.transform.localPosition = new Vector3(-217, 0, 0);
		
		GameObject buildingitem = (GameObject)Resources.Load("ui/buildingitem");
		TextAsset buildingfile=(TextAsset)Resources.Load("building");
		string[] buildingids=buildingfile.text.Split(new char[]{'\n'},System.StringSplitOptions.RemoveEmptyEntries);
						
		
		bool issame=false;		
		for (int i=0;i<buildingids.Length;i++) {
		
				GameObject ng = Instantiate (buildingitem) as GameObject;
				ng.transform.parent = grid.transform;
				ng.transform.localScale = new Vector3 (1, 1, 1);
				// Items are spaced 64 units apart on x, so i=2 sits at 128.
				ng.transform.localPosition = new Vector3 (64 * i, 0, 0);
				// Each line must parse as an integer, or int.Parse throws.
				int techid=int.Parse(buildingids[i]);
				Debug.LogError("ICON:"+gamemanager.Instance.techdata[techid].iconfilename);
				ng.GetComponent<buildingselectitem>().id=techid;
				
				ng.transform.FindChild ("buildingitem").GetComponent<UITexture> ().mainTexture = Resources.Load ("icon/"+gamemanager.Instance.techdata[techid].iconfilename) as Texture;
				ng.transform.FindChild ("Price").GetComponent<UILabel> ().text = "$" + gamemanager.Instance.techdata[techid].price;
				if (techid == cameracenter.Instance.currentbuilding) {
					issame=true;
				}
			
		}
		Resources.UnloadAsset(buildingfile);
		if (!issame) {
			cameracenter.Instance.currentbuilding = 1001;
		}
	
				
	}
}
