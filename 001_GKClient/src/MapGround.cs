/*
 * Init draws this renderer's own material copy 100 queue slots before the shared material.
 */
using UnityEngine;

public class MapGround : MonoBehaviour {
	public MeshRenderer meshRenderer;

	public void Init(MapLayout layout) {
		meshRenderer.material.renderQueue = meshRenderer.sharedMaterial.renderQueue - 100;
	}

}
