/*
 * On each press of the primary mouse button, casts a ray from the main camera through the pointer.
 * It logs a message when the nearest collider hit is tagged Bust.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System; //Action used

public class TouchManager : MonoBehaviour
{
    private void Update()
     {
         if(Input.GetMouseButtonDown(0))
         {
             RaycastHit hit;
             Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
             
             if(Physics.Raycast (ray.origin,ray.direction,out hit,float.PositiveInfinity))
             {
                 if(hit.collider.gameObject.tag == "Bust")
                 {
					Debug.Log("BustTouch!!!!!!!");
                 }
             }
         }
     }
}
