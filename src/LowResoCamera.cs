/*
 * Renders this camera into a fixed low-resolution, point-filtered texture. A child camera that
 * draws no layers then copies that texture to its target after everything else, giving an
 * upscaled, blocky image.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class LowResoCamera : MonoBehaviour
{
	RenderTexture renderTexture;
	Material material;
	
	[SerializeField]
	[Range( 1, 1080 )]
	int width = 540;
	
	[SerializeField]
	[Range( 1, 1920 )]
	int height =960;
	
	void Start()
	{
		// The size is read only here, so inspector changes after Start do not resize it; 24 is the
		// depth buffer bit count.
		renderTexture = new RenderTexture(
			width,
			height,
			24 );
		renderTexture.useMipMap = false;
		renderTexture.filterMode = FilterMode.Point;
		var camera = this. GetComponent <Camera>(  );
		camera.targetTexture = renderTexture;
		material = new Material( Shader.Find( "Unlit/Texture" ) );
		var obj = new GameObject( "Camera" );
		var camera2 = obj.AddComponent <Camera>(  );
		camera2.cullingMask = 0;
		camera2.transform.parent = this. transform;
		var commandBuffer = new CommandBuffer(  );
		commandBuffer.Blit( renderTexture, BuiltinRenderTextureType.CurrentActive );
		camera2.AddCommandBuffer( CameraEvent.AfterEverything, commandBuffer );
	}

	void OnDestroy()
	{
		Destroy( renderTexture );
		Destroy( material );
	}
}
