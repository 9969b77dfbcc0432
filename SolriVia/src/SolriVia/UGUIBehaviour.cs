using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Attach this in a parant (or with & access to child games objects*: e.g animation) to get quick access to components, functions & behvaiours missing in Unity.
/// </summary>
namespace SolriVia
{
    /// <summary>
    /// Abstract base for UI behaviours: each protected accessor below runs its child search at most
    /// once and caches the result, including a null result, so a component added later is never
    /// picked up.
    /// </summary>
    public abstract class UGUIBehaviour : MonoBehaviour
    {
        #region protected but-easily-accessed _properties
        /*these will only fetch the component if they are accessed, otherwise they will have a small overhead at start.
        *	
        */
        protected RectTransform trans2D { get { if (!trans2DFetched) { _trans2D = GetComponentInChildren<RectTransform>(); trans2DFetched = true; } return _trans2D; } }
        /// <summary>
        /// GetComponentInChildren checks this object first, so an Image on a child is returned only
        /// when this object has none.
        /// </summary>
        protected Image img { get { if (!imgFetched) { _img = GetComponentInChildren<Image>(); imgFetched = true; } return _img; } }
        protected CanvasGroup cg { get { if (!cgFetched) { _cg = GetComponentInChildren<CanvasGroup>(); cgFetched = true; } return _cg; } }
        protected Text text { get { if (!textFetched) { _text = GetComponentInChildren<Text>(); textFetched = true; } return _text; } }
        protected Button button { get { if (!buttonFetched) { _button = GetComponentInChildren<Button>(); buttonFetched = true; } return _button; } }
        /// <summary>
        /// Separate from SuperBehaviour.anim; a class deriving from this one gets only this
        /// accessor.
        /// </summary>
        protected Animator anim { get { if (!animFetched) { _anim = GetComponentInChildren<Animator>(); animFetched = true; } return _anim; } }
        #endregion


        #region convenience static functions
        /* The reason behind adding these into a scriptable object instead of a using static script is that, often, you want to 
         * know what may be possible to execute from a particular script, and seeing the path, apparent or otherwise, helps make that clear :) 
         */

        #region vectors
        /* VECTORS (Vector3)
        * You can do basic arithmetic to vectors, e.g Vector3 = Vector3 * float will work, anything more and it will fail, so Vector = Vector * Vector will not
        */
        /// <summary>
        /// A util to make things feel 2D off-screen
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        static protected Vector3 Flatten(Vector3 a)
        {
            // flat is (1,0,1), so (3,4,5) becomes (3,0,5).
            return a.Multiply(flat);
        }
        static protected readonly Vector3 flat = new Vector3(1, 0, 1);
        #endregion

        #endregion
        #region private storage vars
        /// <summary>
        /// Each Fetched flag marks that a search has run, not that it found anything.
        /// </summary>
        private RectTransform _trans2D; bool trans2DFetched;
        private Image _img; bool imgFetched;
        private CanvasGroup _cg; bool cgFetched;
        private Text _text; bool textFetched;
        private Button _button; bool buttonFetched;
        private Animator _anim; bool animFetched;
        #endregion
    }
}
