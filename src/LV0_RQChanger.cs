/*
 * In the editor, and in play while level time is still zero, copies _renderQueue onto the
 * renderer's first material; once that time passes zero in play mode, the component destroys
 * itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LV0_RQChanger : MonoBehaviour
{
    public Material _mat;
    public int _renderQueue;
    public MeshRenderer _meshRender;
    private bool _matFetched;

	void Update () {
        if (_meshRender != null && !_matFetched)
        {
            _mat = _meshRender.materials[0];
            _matFetched = true;
        }
        if (_mat != null)
        {
            if (Time.timeSinceLevelLoad > 0)
            {
                if (Application.isPlaying)
                {
                    Destroy(this);    //Destroy the script to improve performance.
                }
            }
            else
            {
                _mat.renderQueue = _renderQueue;
            }
        }
    }
}
