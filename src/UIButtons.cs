/*
 * Draws a toolbar laid out for 1920×1080 and scaled to the screen. The arrow buttons cycle through
 * the effects held by the particleFxTest component on FxEmissionPosition, wrapping at both ends.
 * Each arrow press rebuilds the FXpool-tagged pool around the chosen prefab, refreshes the label
 * and spawns one instance. The other buttons toggle the male model, the help text and the stage
 * with its walls.
 */
using UnityEngine;

public class UIButtons : MonoBehaviour {

public Texture leftBtnTexture;
public Texture rightBtnTexture;
public Texture toggleManBtnTexture;
public Texture helpBtnTexture;
public Texture showBtnTexture;
	
	public float native_width = 1920f;
	public float native_height = 1080f;
	public Transform POOL;
	public bool showDude = true;
	public bool showHelp;
	public bool showStage;
	
	void OnGUI(){
		
		
		// Scale factors map the fixed layout to the real screen: at 1280×720 both are 2/3, so a
		// 200-wide button is drawn about 133 pixels wide.
		float rx = Screen.width / native_width;	
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1));
		
		float btnWidth = 200;
		float btnHeight = 100;
		float extraHeight=0;
		
		GameObject FxObject = GameObject.Find ("FxEmissionPosition");
		GameObject pool = GameObject.Find ("Pool");
		GameObject maleDude = GameObject.Find ("male");
		GameObject help = GameObject.Find ("help");
		GameObject stage = GameObject.Find("stage");
		GameObject wall = GameObject.Find("wall");
		GameObject wall1 = GameObject.Find("wall1");
		// The current index and effect are read up front and are overwritten only if an arrow
		// button is pressed.
		int selectChange = FxObject.GetComponent<particleFxTest>().selected;
		GameObject selectedEffect=FxObject.GetComponent<particleFxTest>().selectorArr[selectChange];
		
		
		if(GUI.Button(new Rect(native_width/2-350,10,btnWidth,btnHeight),leftBtnTexture)){
			
			// Stepping left from index 0 wraps to the last entry, so with 5 effects it becomes 4.
			if(FxObject.GetComponent<particleFxTest>().selected==0){
			selectChange  = FxObject.GetComponent<particleFxTest>().selectorArr.Length-1;
			FxObject.GetComponent<particleFxTest>().selected = selectChange;
			selectedEffect=FxObject.GetComponent<particleFxTest>().selectorArr[selectChange];
			}else{
			// The -= both lowers the component's field and yields the new index.
			selectChange=FxObject.GetComponent<particleFxTest>().selected-=1;
				
				selectedEffect=FxObject.GetComponent<particleFxTest>().selectorArr[selectChange];
			}
			
			// Destroys the object carrying the FXpool tag, which each arrow press creates below,
			// before its replacement is built.
			Destroy (GameObject.FindWithTag ("FXpool"));
			
			pool = new GameObject();
			pool.name = "POOL "+selectedEffect.name;
			pool.tag = "FXpool";
			pool.AddComponent("GameObjectPool");
			// bulletPool is the name that RaycastHit01 and the lines below pass to GetPool.
			pool.GetComponent<GameObjectPool>()._poolName = "bulletPool";
			pool.GetComponent<GameObjectPool>()._prefab = selectedEffect.transform;
			// StartPooling is sent only after the name and prefab have been assigned.
			pool.SendMessage("StartPooling");
			
			
			// UiRefresh sets FxObject's label to the name of the newly selected effect.
			FxObject.SendMessage("UiRefresh");
			GameObjectPool gopool = GameObjectPool.GetPool("bulletPool");
			// Spawns one instance of the new effect at the world origin.
			gopool.GetInstance(Vector3.zero);
		}
		
		if(GUI.Button(new Rect(native_width/2+200,10,btnWidth,btnHeight),rightBtnTexture)){
			
		// Stepping right from the last index wraps back to 0.
		if(FxObject.GetComponent<particleFxTest>().selected==FxObject.GetComponent<particleFxTest>().selectorArr.Length-1){
				selectChange = 0;
				FxObject.GetComponent<particleFxTest>().selected = selectChange;
				selectedEffect=FxObject.GetComponent<particleFxTest>().selectorArr[selectChange];
		}else{
				selectChange=FxObject.GetComponent<particleFxTest>().selected+=1;
				selectedEffect=FxObject.GetComponent<particleFxTest>().selectorArr[selectChange];
			}
			
				Destroy (GameObject.FindWithTag ("FXpool"));
			
				pool = new GameObject();
				pool.name = "POOL "+selectedEffect.name;
				pool.tag = "FXpool";
				pool.AddComponent("GameObjectPool");
				pool.GetComponent<GameObjectPool>()._poolName = "bulletPool";
				pool.GetComponent<GameObjectPool>()._prefab = selectedEffect.transform;
				pool.SendMessage("StartPooling");
				
			
			FxObject.SendMessage("UiRefresh");
			GameObjectPool gopool = GameObjectPool.GetPool("bulletPool");
			gopool.GetInstance(Vector3.zero);
		}
		
		// Each toggle flips its flag and sets the matching renderers to the new value.
		if(GUI.Button(new Rect(native_width/2,10,btnHeight/2,btnHeight),toggleManBtnTexture)){
			
			if(!showDude){
				showDude=true;
				maleDude.GetComponent<MeshRenderer>().enabled=true;	
			}else{
				showDude=false;
				maleDude.GetComponent<MeshRenderer>().enabled=false;	
			}
			
			
		}
		
		if(GUI.Button(new Rect(native_width/2+450,10,btnHeight/2,btnHeight/2),helpBtnTexture)){
			
			if(!showHelp){
				showHelp=true;
				help.GetComponent<GUIText>().enabled=true;	
			}else{
				showHelp=false;
				help.GetComponent<GUIText>().enabled=false;	
			}
			
			
		}
		
		if(GUI.Button(new Rect(native_width/2+500,10,btnHeight/2,btnHeight/2),showBtnTexture)){
			
			if(!showStage){
				showStage=true;
				stage.GetComponent<MeshRenderer>().enabled=true;
				wall.GetComponent<MeshRenderer>().enabled=true;	
				wall1.GetComponent<MeshRenderer>().enabled=true;
			}else{
				showStage=false;
				stage.GetComponent<MeshRenderer>().enabled=false;
				wall.GetComponent<MeshRenderer>().enabled=false;
				wall1.GetComponent<MeshRenderer>().enabled=false;
			}
			
			
		}
		
		
	}
}
