/*
 * Accumulates frame time from Start and loads the scene named main once more than 1.5 seconds have
 * passed.
 */
using UnityEngine;

[System.Serializable]
public partial class caricascena : MonoBehaviour {

    private float dtimeinizio;
    private bool incaricamento;

    public virtual void Start ()
    {
        dtimeinizio = 0;
    }

    public virtual void Update ()
    {
	    incaricamento=false;

	    // Adding deltaTime each frame keeps the delay independent of frame rate.
	    dtimeinizio+=Time.deltaTime;
	    if (incaricamento==false && dtimeinizio>1.5f)
	    {
		    incaricamento=true;
		    Application.LoadLevel("main");
	    }
    }
}
