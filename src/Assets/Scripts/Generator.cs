/*
 * Spawns the moving pieces of play. Henchmen already placed under Henchmans are activated in
 * place, while enemies, star, fish and cat items and roofs are cloned from prefabs into the
 * Enemies, Items and Roofs containers. Every clone goes through the same steps: instantiate,
 * reparent, copy back the prefab's local scale and position, then send StartMove. Each new roof
 * also places a star above itself through the positioned ItemStarGenerate overload, and the roof's
 * index can change which star is used and how high it sits.
 */
using UnityEngine;

public class Generator : MonoBehaviour {

  public GameObject Henchmans;
  public GameObject Enemies;
  public GameObject Items;
  public GameObject Roofs;

  public GameObject[] EnemyObjs;
  public GameObject[] ItemStarObjs;
  public GameObject ItemCatObj;
  public GameObject ItemFishObj;
  public GameObject[] RoofObjs;
  
  public Generator() {
    
  }

  /// <summary>
  /// Frees assets that are no longer referenced whenever this component wakes, before any spawning
  /// happens.
  /// </summary>
  private void Awake() {
    Resources.UnloadUnusedAssets();
  }

  private void ItemHenchmanGenerate() {
    int num = Henchmans.transform.childCount;
    Transform child = null;
    Henchman henchmanScript = null;
    // Activates at most one henchman per call: the first child, in hierarchy order, whose status
    // is DEFAULT. If no child has that status, nothing happens. Every child must carry a Henchman
    // component.
    for(int i=0; i<num; i++){
      child = Henchmans.transform.GetChild(i);
      henchmanScript = child.GetComponent<Henchman>();
      if(henchmanScript.status == Henchman.HENCHMAN_STATUS.DEFAULT){
        child.gameObject.SendMessage("HenchmanStart");
        break;
      }
    }
  }

  private void ItemStarGenerate() {
    int i = Random.Range(0, ItemStarObjs.Length);
    GameObject obj = ItemStarObjs[i];
    GameObject instantiateObj = Instantiate(obj) as GameObject;
    // Setting parent keeps the world position, so the local scale and position are copied back
    // from the prefab to place the clone relative to the Items container.
    instantiateObj.transform.parent = Items.transform;
    instantiateObj.transform.localScale = obj.transform.localScale;
    instantiateObj.transform.localPosition = obj.transform.localPosition;
    instantiateObj.SendMessage("StartMove");
  }
  
  /// <summary>
  /// roof is the index of the roof prefab the star sits on. x and y are local coordinates inside
  /// the Items container.
  /// </summary>
  private void ItemStarGenerate(int roof, float x, float y) {
    int i;
    // Roof index 4 always takes star prefab 6 at height 270 and ignores y, so ItemStarObjs needs
    // at least seven entries. Roof index 6 keeps a random star but drops it by 135.
    if(roof.Equals(4)){
      i = 6;
      y = 270;
    } else if(roof.Equals(6)){
      y -= 135;
      i = Random.Range(0, ItemStarObjs.Length);
    } else {
      i = Random.Range(0, ItemStarObjs.Length);
    }
    GameObject obj = ItemStarObjs[i];
    GameObject instantiateObj = Instantiate(obj) as GameObject;
    instantiateObj.transform.parent = Items.transform;
    instantiateObj.transform.localScale = obj.transform.localScale;
    instantiateObj.transform.localPosition = new Vector3(x, y, obj.transform.localPosition.z);
    instantiateObj.SendMessage("StartMove");
  }

  private void ItemFishGenerate() {
    GameObject obj = ItemFishObj;
    GameObject instantiateObj = Instantiate(obj) as GameObject;
    instantiateObj.transform.parent = Items.transform;
    instantiateObj.transform.localScale = obj.transform.localScale;
    instantiateObj.transform.localPosition = obj.transform.localPosition;
    instantiateObj.SendMessage("StartMove");
  }

  private void ItemCatGenerate() {
    GameObject obj = ItemCatObj;
    GameObject instantiateObj = Instantiate(obj) as GameObject;
    instantiateObj.transform.parent = Items.transform;
    instantiateObj.transform.localScale = obj.transform.localScale;
    instantiateObj.transform.localPosition = obj.transform.localPosition;
    instantiateObj.SendMessage("StartMove");
  }

  private void EnemyGenerate() {
    int i = Random.Range(0, EnemyObjs.Length);
    GameObject obj = EnemyObjs[i];
    GameObject instantiateObj = Instantiate(obj) as GameObject;
    instantiateObj.transform.parent = Enemies.transform;
    instantiateObj.transform.localScale = obj.transform.localScale;
    instantiateObj.transform.localPosition = obj.transform.localPosition;
    instantiateObj.SendMessage("StartMove");
  }

  private void RoofGenerate(bool isFirst) {
    if(isFirst){
      // The first call lays out the first two roof prefabs side by side at x = 0 and x = 900 and
      // enables each clone's collider. RoofObjs therefore needs at least two entries.
      for(int i=0; i<2; i++){
        GameObject obj = RoofObjs[i];
        GameObject instantiateObj = Instantiate(obj) as GameObject;
        instantiateObj.collider.enabled = true;
        instantiateObj.transform.parent = Roofs.transform;
        instantiateObj.transform.localScale = obj.transform.localScale;
        instantiateObj.transform.localPosition = new Vector3(i*900, obj.transform.localPosition.y, obj.transform.localPosition.z);
        //Star出現場所は、屋根の上Y = +100
        ItemStarGenerate(0, instantiateObj.transform.localPosition.x, instantiateObj.transform.localPosition.y + instantiateObj.transform.localScale.y + 100);
        instantiateObj.SendMessage("StartMove");
      }
    } else {
      // Later calls pick a random roof and keep its prefab position. The star goes 50 above the
      // roof's y plus its y scale: a roof at y 100 with scale 200 gives 350, or 215 when the roof
      // index is 6.
      int i = Random.Range(0, RoofObjs.Length);
      GameObject obj = RoofObjs[i];
      GameObject instantiateObj = Instantiate(obj) as GameObject;
      instantiateObj.transform.parent = Roofs.transform;
      instantiateObj.transform.localScale = obj.transform.localScale;
      instantiateObj.transform.localPosition = obj.transform.localPosition;
      //Star出現場所は、屋根の上Y = +50
      ItemStarGenerate(i, instantiateObj.transform.localPosition.x, instantiateObj.transform.localPosition.y + instantiateObj.transform.localScale.y + 50);
      instantiateObj.SendMessage("StartMove");
    }
  }
}
