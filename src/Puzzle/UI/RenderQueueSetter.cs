/*
 * Sets the render queue, and optionally a tint colour, on the materials of this object's renderer
 * and of every child renderer. This happens at Start and whenever Set is called, and also in the
 * editor because of ExecuteInEditMode. When UseSharedMaterial is true, the shared material asset
 * is changed, which affects every renderer that uses it. Otherwise each renderer's own material
 * instance is changed.
 */
using UnityEngine;

namespace Puzzle.UI 
{
  [ExecuteInEditMode]
  public class RenderQueueSetter : MonoBehaviour 
  {
    public bool  UseColor    = false;
    public Color TintColor   = Color.white;
    public int RenderQueue = 1;
    public bool UseUpdate = false;

    private Renderer mRednerer;

    private Renderer[] mRednerers;

    public bool UseSharedMaterial = true;

    public RenderQueueSetter()
    {
    }

    // Use this for initialization
    void Start()
    {
      this.Set();
    }

    private void SetMaterial(Material m)
    {
      m.renderQueue = RenderQueue;

      if (UseColor)
      {
        m.color = TintColor;
      }
    }

    public void Set()
    {
      this.mRednerer = this.GetComponent<Renderer>();
      // GetComponentsInChildren also returns this object's own renderer, so that renderer's
      // material is set here as well as in the block above.
      this.mRednerers = this.GetComponentsInChildren<Renderer>();

      if (mRednerer != null)
      {
        if (UseSharedMaterial)
          SetMaterial(mRednerer.sharedMaterial);
        else
          SetMaterial(mRednerer.material);
      }

      if (mRednerers != null)
      {
        for (int i = 0; i < mRednerers.Length; ++i)
        {
          if (UseSharedMaterial)
            SetMaterial(mRednerers[i].sharedMaterial);
          else
            SetMaterial(mRednerers[i].material);
        }
      }
    }

   
  }
}
