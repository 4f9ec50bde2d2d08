using UnityEngine;

/// <summary>
/// Steps the main texture across a horizontal strip of _uvTilesX frames at _fps frames per second.
/// </summary>
public class AnimateUV : MonoBehaviour 
{
	public int 	_uvTilesX 		= 1;							// here you can define the amount of sprites in total on the x-axis
	public int 	_fps 			= 1;							// here you can define the fps aka animation speed
 	private float 		_lastFrameTime; 						// used internal to define when to change to the next frame
	
	private float 		iX;
	private Material 	usedMaterial;

    public bool killAfterRun = false;
	
	// get the current renderer and set the uvscale according the amount of sprites set
	void Start()
	{
		if (this.GetComponent<Renderer>() == null)
		{
			this.enabled = false;
			return;
		}
		
		usedMaterial = this.GetComponent<Renderer>().material;
		// Shows one tile at a time: 4 tiles give an x scale of 0.25.
		usedMaterial.SetTextureScale("_MainTex", new Vector2( 1.0f / _uvTilesX, 1) );
		usedMaterial.SetTextureOffset("_MainTex", new Vector2(0,0) );
		_lastFrameTime = Time.time;
	}
	
	// make the animation loop and make use of the set framerate to play at the defined speed
	void Update() 
	{
		// At most one frame advances per Update, even when several frame times have passed.
		if(Time.time >= _lastFrameTime + (1.0f / _fps))
		{
			iX++;
			
			if(iX >= _uvTilesX)
			{
                if (killAfterRun)
                {
                    // Destroy takes effect after this frame, so the offset below still resets to
                    // tile 0.
                    Destroy(this.gameObject);
                }
				iX = 0;
			}
			
			Vector2 offset = new Vector2(iX * 1.0f / _uvTilesX, 0);
			
			usedMaterial.SetTextureOffset("_MainTex", offset);
			_lastFrameTime = Time.time;
		}
	}
}
