/*
 * Draws editor gizmo lines that join the child transforms in order, from index 1 onward, showing a
 * path in the Scene view.
 */
using UnityEngine;

public class PathShow : MonoBehaviour {

	public Transform[] AllPaths;
	public Color Cgizmoz;

	void OnDrawGizmos(){
	
		AllPaths = GetComponentsInChildren<Transform> ();

		for (int i = 0; i < AllPaths.Length; i++) {
			
			if (i > 1 && AllPaths [i] != transform) {
				
				Gizmos.DrawLine (AllPaths [i - 1].position, AllPaths [i].position);

			}
		}
	
		}
	}
