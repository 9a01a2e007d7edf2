/*
 * Sets the render queue of the shared material on this object, or on its direct children when
 * applyToChildren is set, during Awake; since sharedMaterial is changed, every object using that
 * material is affected.
 */
using UnityEngine;

[System.Serializable]

public class ObjectRenderSorting : MonoBehaviour {
	public int queue;
	public bool applyToChildren;

	public	ObjectRenderSorting(){
		queue = 3000;
	}

	public virtual void Awake (){
		SetRenderQueue();
	}
	public virtual void SetRenderQueue (){
		if(!renderer || !renderer.sharedMaterial || applyToChildren){
			if(applyToChildren){
				foreach(Transform tf in transform){
					if(tf.renderer)
						tf.renderer.sharedMaterial.renderQueue = queue;
				}
			}else{
				print("No renderer found on this GameObject. Check the applyToChildren box to apply settings to children");
		}
		}else{
			renderer.sharedMaterial.renderQueue = queue;
		}
	}
}
