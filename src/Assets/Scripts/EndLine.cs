/*
 * Trigger at the exit edge that disposes of objects scrolling past it, matched by tag prefix, so
 * any tag beginning with these words counts.
 */
using UnityEngine;

public class EndLine : MonoBehaviour {
  
  public EndLine() {
    
  }

  void Start () {
    
  }

  void Update () {
    
  }
  
  public void OnTriggerEnter(Collider collider) {
    if(collider.transform.gameObject.tag.StartsWith("Enemy")
    || collider.transform.gameObject.tag.StartsWith("ItemCat")
    || collider.transform.gameObject.tag.StartsWith("ItemFish")
    || collider.transform.gameObject.tag.StartsWith("ItemStarBase")
    || collider.transform.gameObject.tag.StartsWith("StaticObj")){
      Destroy(collider.gameObject);
    } else if (collider.transform.gameObject.tag.StartsWith("Henchman")){
      // Henchmen are not destroyed here; they receive HenchmanScreenOut and handle leaving the
      // screen themselves.
      collider.transform.gameObject.SendMessage("HenchmanScreenOut");
    }
	}

  public void OnTriggerExit(Collider collider) {
    // ItemStarBase objects are destroyed on exit as well as entry.
    if(collider.transform.gameObject.tag.StartsWith("ItemStarBase")){
      Destroy(collider.gameObject);
    }
  }
}
