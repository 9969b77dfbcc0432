using UnityEngine;
using UnityEngine.AI;
using SolriVia;

/// <summary>
/// Attach this in a parant (or with & access to child games objects*: e.g animation) to get quick access to components, functions & behvaiours missing in Unity.
/// </summary>
public abstract class SuperBehaviour : MonoBehaviour
{
    #region protected but-easily-accessed _properties
    /*these will only fetch the component if they are accessed, otherwise they will have a small overhead at start.
    */
    
    // the _properties are right here, but the regions are at the bottom because they're a bit wordy
    #endregion

    protected RaycastHit hit;
    protected NavMeshHit navHit;
    public bool debugThis;

    #region utility functions
    /*while Extension Methods may be the same thing, i like having the ability to quickly get pos, rot, etc or run Log if in debug mode, 
     */

    public Vector3 pos
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
    public Quaternion rot
    {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }
    public Vector3 eul
    {
        get { return transform.eulerAngles; }
        set { transform.eulerAngles = value; }
    }
    public Vector3 fwd
    {
        get { return transform.forward; }
        set { transform.forward = value; }
    }
    public Vector3 up
    {
        get { return transform.up; }
        set { transform.up = value; }
    }
    public Vector3 right
    {
        get { return transform.right; }
        set { transform.right = value; }
    }
    public Vector3 scale
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    /// <summary>
    /// Reports a message to the Unity Console when debugThis is set
    /// </summary>
    /// <param name="msg">The message to show</param>
    protected void Log(string msg)
    {
        if (debugThis) Debug.Log(name + " " + msg, this);
    }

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
    /// Multiplies a by b element-wise, i.e (a.x * b.x, a.y * b.y, a.z * b.z)
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    static protected Vector3 VectorMultiply(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
    #endregion



    #region vector3 shortcuts
    /// <summary>
    /// Returns a version of vector where the x,y,z members are multiplied by the Vector3 flat (1,0,1)
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    static protected Vector3 Flatten(Vector3 a)
    {
        return a.Multiply(flat);
    }

    /// <summary>
    /// Returns a version of vector where the x,y,z members are multiplied elementwise by the Vector3 straight (0,1,0)
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    static protected Vector3 Straighten(Vector3 a)
    {
        return a.Multiply(straight);
    }
    #endregion
    #region binary & bitmask shortcuts

    static protected int BitmaskToDecimal(int bitmask)
    {
            // here, logarithmically, we assume bitmask == 2^x, then...
         return Mathf.RoundToInt(Mathf.Log(bitmask) / Mathf.Log(2));
           
    }

    #endregion
    #region vector angle shortcuts
    /// <summary>
    /// Returns the angle signed in radians (from A to B, where negative values indicate rotation towards n, position values indicate rotation against n). To convert
    /// to degrees, mutiply by 57.29578
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="n"></param>
    /// <returns></returns>
    static protected float AngleSigned(Vector3 a, Vector3 b, Vector3 n)
    {
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(a, b)), Vector3.Dot(a, b));
    }
    static protected float AngleSignedDeg(Vector3 a, Vector3 b, Vector3 n)
    {
        return AngleSigned(a, b, n) * Mathf.Rad2Deg;
    }

  #endregion
  #region Maths shortcuts
    static public int Sign(float a)
    {
        if (a > 0) return 1;
        if (a < 0) return -1;
        return 0;
    }

    #endregion
    static protected readonly Vector3 flat = new Vector3(1, 0, 1);
    static protected readonly Vector3 straight = new Vector3(0, 1, 0);

    #endregion

    #region protected fetched _properties + their accessors
    protected Rigidbody rb { get { if (!rbFetched) { _rb = GetComponentInChildren<Rigidbody>(); rbFetched = true; } return _rb; } }
    protected CharacterController cc { get { if (!ccFetched) { _cc = GetComponentInChildren<CharacterController>(); ccFetched = true; } return _cc; } }
    protected Animator anim { get { if (!animFetched) { _anim = GetComponentInChildren<Animator>(); animFetched = true; } return _anim; } }
    protected Animator[] anims { get { if (!animsFetched) { _anims = GetComponentsInChildren<Animator>(); animsFetched = true; } return _anims; } }
    protected NavMeshAgent nav { get { if (!navFetched) { _nav = GetComponentInChildren<NavMeshAgent>(); navFetched = true; } return _nav; } }
    protected Collider col { get { if (!colFetched) { _col = GetComponentInChildren<Collider>(); colFetched = true; } return _col; } }
    protected Collider[] cols { get { if (!colsFetched) { _cols = GetComponentsInChildren<Collider>(); colsFetched = true; } return _cols; } }
    protected BoxCollider boxCol { get { if (!boxColFetched) { _boxCol = GetComponentInChildren<BoxCollider>(); boxColFetched = true; } return _boxCol; } }
    protected SphereCollider sphereCol { get { if (!sphereColFetched) { _sphereCol = GetComponentInChildren<SphereCollider>(); sphereColFetched = true; } return _sphereCol; } }
    protected CapsuleCollider capsuleCol { get { if (!capsuleColFetched) { _capsuleCol = GetComponentInChildren<CapsuleCollider>(); capsuleColFetched = true; } return _capsuleCol; } }
    protected MeshCollider meshCol { get { if (!meshColFetched) { _meshCol = GetComponentInChildren<MeshCollider>(); meshColFetched = true; } return _meshCol; } }
    protected Renderer ren { get { if (!renFetched) { _ren = GetComponentInChildren<Renderer>(); renFetched = true; } return _ren; } }
    protected Renderer[] rens { get { if (!rensFetched) { _rens = GetComponentsInChildren<Renderer>(); rensFetched = true; } return _rens; } }
    protected Material mat { get { if (!matFetched && ren) { _mat = ren.material; matFetched = true; } return _mat; } }
    #endregion
    #region private storage vars
    private Rigidbody _rb; bool rbFetched;
    private CharacterController _cc; bool ccFetched;
    private Animator _anim; bool animFetched;
    private Animator[] _anims; bool animsFetched;
    private NavMeshAgent _nav; bool navFetched;
    private Collider _col; bool colFetched;
    private Collider[] _cols; bool colsFetched;
    private BoxCollider _boxCol; bool boxColFetched;
    private SphereCollider _sphereCol; bool sphereColFetched;
    private CapsuleCollider _capsuleCol; bool capsuleColFetched;
    private MeshCollider _meshCol; bool meshColFetched;
    private Renderer _ren; bool renFetched;
    private Renderer[] _rens; bool rensFetched;
    private Material _mat; bool matFetched;
    #endregion
}
