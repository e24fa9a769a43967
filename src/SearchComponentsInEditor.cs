/*
 * When keypad minus is pressed, resolves componentName with Type.GetType and logs, as errors, the
 * hierarchy path of every matching component if searchAll is set, or of the first one found
 * otherwise. Keypad multiply does the same for AudioListener. Each path runs from the component's
 * object up to the root, joined by " -> ", so Gun under Arm under Player logs "Gun -> Arm ->
 * Player". The private fields are scratch storage reused by each search.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 搜索场景中所有(或指定挂载点)的Component 用于编辑器中
/// </summary>
public class SearchComponentsInEditor : MonoBehaviour
{
	public string componentName;
	public bool searchAll;

	private List<Transform> componentParents = new List<Transform>();

	private System.Type componentType;
	private Component[] components;
	private Component component;
	private Transform componentTF;
	private string strTemp;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.KeypadMinus)) {
			// Type.GetType with a plain name searches only the calling assembly and mscorlib, so
			// engine types need an assembly-qualified name.
			componentType = System.Type.GetType( componentName);
			if( componentType == null) {
				Debug.LogError( "SearchComponentsInEditor Error: componentName is error !");
				return;
			}

			if( searchAll) {
                // FindObjectsOfType returns only active objects, so components on inactive objects
                // are not listed.
                components = UnityEngine.Object.FindObjectsOfType( componentType) as Component[];
				foreach( Component com in components) {
					componentTF = com.transform;
					strTemp = componentTF.name;
					componentTF = componentTF.parent;

					while( componentTF != null) {
						strTemp += " -> " + componentTF.name;
						componentTF = componentTF.parent;
					}
					Debug.LogError( "SearchComponentsInEditor Result:   " + strTemp);
				}
			}
			else {
                // If nothing is found, nothing is logged.
                component = UnityEngine.Object.FindObjectOfType( componentType) as Component;
				if( component != null) {
					componentTF = component.transform;
					strTemp = componentTF.name;
					componentTF = componentTF.parent;
					
					while( componentTF != null) {
						strTemp += " -> " + componentTF.name;
						componentTF = componentTF.parent;
					}
					Debug.LogError( "SearchComponentsInEditor Result:   " + strTemp);
				}
			}	
		}

		if (Input.GetKeyDown(KeyCode.KeypadMultiply)) {
			componentType = typeof( AudioListener);
			if( componentType == null) {
				Debug.LogError( "SearchComponentsInEditor Error: componentName is error !");
				return;
			}
			
			if( searchAll) {
                components = UnityEngine.Object.FindObjectsOfType( componentType) as Component[];
				foreach( Component com in components) {
					componentTF = com.transform;
					strTemp = componentTF.name;
					componentTF = componentTF.parent;
					
					while( componentTF != null) {
						strTemp += " -> " + componentTF.name;
						componentTF = componentTF.parent;
					}
					Debug.LogError( "SearchComponentsInEditor Result:   " + strTemp);
				}
			}
			else {
                component = UnityEngine.Object.FindObjectOfType( componentType) as Component;
				if( component != null) {
					componentTF = component.transform;
					strTemp = componentTF.name;
					componentTF = componentTF.parent;
					
					while( componentTF != null) {
						strTemp += " -> " + componentTF.name;
						componentTF = componentTF.parent;
					}
					Debug.LogError( "SearchComponentsInEditor Result:   " + strTemp);
				}
			}	
		}
	}
}
