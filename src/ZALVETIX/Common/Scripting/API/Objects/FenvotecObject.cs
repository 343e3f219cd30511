namespace ZALVETIX.Common.Scripting.API.Objects
{
  using System;
  using global::Assets._Project.Scripts.Common.Scripting.Behaviours;
  using Jint;
  using Jint.Native;
  using Jint.Native.Object;
  using ZALVETIX.Common.AssetLoading;
  using ZALVETIX.Common.GameObjects;
  using ZALVETIX.Common.Scripting.API.Assets;
  using ZALVETIX.Common.Scripting.API.Utility;
  using UnityEngine;
  using Plane = ZALVETIX.Common.PlaneDetection.Plane;

  /// <summary>
  /// Component through which scripts reach a scene object. Most setters return this object so that
  /// calls can be chained from JavaScript.
  /// </summary>
  public class FenvotecObject : MonoBehaviour
  {
    private TransformBox transformBox;

    /// <summary>
    /// The game object's name
    /// </summary>
    public string name
    {
      get
      {
        return this.gameObject.name;
      }
    }

    /// <summary>
    /// The forwards vector (0, 0, 1) in global coordinates 
    /// </summary>
    public Vector forward
    {
      get
      {
        return (Vector)this.gameObject.transform.forward;
      }
    }

    /// <summary>
    /// The back vector (0, 0, -1) in global coordinates 
    /// </summary>
    public Vector back
    {
      get
      {
        return (Vector)(-this.gameObject.transform.forward);
      }
    }

    /// <summary>
    /// The up vector (0, 1, 0) in global coordinates 
    /// </summary>
    public Vector up
    {
      get
      {
        return (Vector)this.gameObject.transform.up;
      }
    }

    /// <summary>
    /// The down vector (0, -1, 0) in global coordinates 
    /// </summary>
    public Vector down
    {
      get
      {
        return (Vector)(-this.gameObject.transform.up);
      }
    }

    /// <summary>
    /// The right vector (1, 0, 0) in global coordinates 
    /// </summary>
    public Vector right
    {
      get
      {
        return (Vector)this.gameObject.transform.right;
      }
    }

    /// <summary>
    /// The left vector (-1, 0, 0) in global corrdinates 
    /// </summary>
    public Vector left
    {
      get
      {
        return (Vector)(-this.gameObject.transform.right);
      }
    }

    /// <summary>
    /// The game object's material color (default: white)
    /// </summary>
    public Color color
    {
      get
      {
        // Reading Renderer.material makes a per-renderer copy of the material. Throws if the
        // object has no Renderer.
        return (Color)(this.gameObject.GetComponent<Renderer>().material.color);
      }
    }
    
    /// <summary>
    /// The parent object
    /// </summary>
    public FenvotecObject parent
    {
      get
      {
        // Returns null when the parent has no FenvotecObject component. Throws when there is no
        // parent at all.
        return this.gameObject.transform.parent.GetComponent<FenvotecObject>();
      }
    }

    /// <summary>
    /// The game object's transform's position in global coordinates (0, 0, 0)
    /// </summary>
    public Vector position
    {
      get
      {
        return (Vector)this.gameObject.transform.position;
      }
    }

    /// <summary>
    /// The game object's transform's Euler angles in global coordinates (0, 0, 0)
    /// </summary>
    public Vector rotation
    {
      get
      {
        return (Vector)this.gameObject.transform.eulerAngles;
      }
    }

    /// <summary>
    /// The game object's transform's world scale in global coordinates (1, 1, 1) relative to the parent's 
    /// transform
    /// </summary>
    public Vector scale
    {
      get
      {
        // lossyScale is the world scale after parent scaling, so it can differ from localScale.
        return (Vector)this.gameObject.transform.lossyScale;
      }
    }

    /// <summary>
    /// The game object's transform's position in local coordinates
    /// </summary>
    public Vector localPosition
    {
      get
      {
        return (Vector)this.gameObject.transform.localPosition;
      }
    }

    /// <summary>
    /// The game object's transform's Euler angles in local coordinates (0, 0, 0)
    /// </summary>
    public Vector localRotation
    {
      get
      {
        return (Vector)this.gameObject.transform.localEulerAngles;
      }
    }

    /// <summary>
    /// The game object's transform's scale in local coordinates (0, 0, 0) relative to the parent's transform
    /// </summary>
    public Vector localScale
    {
      get
      {
        return (Vector)this.gameObject.transform.localScale;
      }
    }

    /// <summary>
    /// The bounding size of the object based on the renderers
    /// </summary>
    public Vector size
    {
      get
      {
        // Combined bounds of all renderers, in world space, so the result includes the current
        // scale and rotation.
        return (Vector)GameObjectUtility.GetCombinedRendererBounds(gameObject).size;
      }
    }

    /// <summary>
    /// The bounding size of the object based on the meshes
    /// </summary>
    public Vector originalSize
    {
      get
      {
        // Based on mesh bounds, so this ignores the transform scale applied to the renderers.
        return (Vector)GameObjectUtility.GetCombinedMeshBounds(gameObject).size;
      }
    }

    /// <summary>
    /// Gets or sets the visibility of the game object
    /// </summary>
    public bool visible
    {
      // Reports only the first MeshRenderer found under this object. The other renderers are
      // assumed to match, since setVisible sets them all. An object with none shows nothing.
      get
      {
        // get the first child's First MeshRenderer
        MeshRenderer meshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
        return meshRenderer != null && meshRenderer.enabled;
      }

      set
      {
        // Only mesh renderers are toggled. Colliders and the active state stay unchanged.
        this.setVisible(value);
      }
    }


    /// <summary>
    /// Gets the number of children
    /// This does not include the deep children of the object
    /// </summary>
    public int childCount
    {
      get
      {
        return gameObject.transform.childCount;
      }
    }

    #region Static Methods

    /// <summary>
    /// Creates an empty game object
    /// </summary>
    /// <returns>An empty game object</returns>
    public static FenvotecObject empty()
    {
      return Fenvotec.GetOrCreate<FenvotecObject>(new GameObject());
    }

    /// <summary>
    /// Destroy the given object
    /// </summary>
    /// <param name="obj">The fenvotec object to destroy</param> 
    public static void destroy(FenvotecObject obj)
    {
      if (obj == null)
      {
        return;
      }

      // Input listeners are removed first so that no click callback keeps a reference to the
      // object. Destroy itself only takes effect at the end of the frame.
      ScriptManager.Instance.ScriptInputHandler.RemoveAllListeners(obj);
      UnityEngine.Object.Destroy(obj.gameObject);
    }

    /// <summary>
    /// Finds a game object with the given name 
    /// </summary>
    /// <param name="name">The name of the fenvotec object to find</param>
    /// <returns>The first object found with that name, else null</returns>
    public static FenvotecObject find(string name)
    {
      var gameObject = GameObject.Find(name);
      return gameObject ? Fenvotec.GetOrCreate<FenvotecObject>(gameObject) : null;
    }

    /// <summary>
    /// Gets distance between two objects
    /// </summary>
    public static float distance(FenvotecObject a, FenvotecObject b)
    {
      // Distance between world-space pivots, not between bounds.
      return Vector3.Distance(
        a.gameObject.transform.position,
        b.gameObject.transform.position
      );
    }

    ///<summary>
    /// Copies a Fenvotec object
    ///</summary>
    /// <param name="obj"> Takes in a an object that is of type FenvotecObject</param>
    /// <returns> a copied game object </returns>
    public static FenvotecObject copy(FenvotecObject obj)
    {
      // The clone carries a copy of this component, so the GetComponent call finds the copy's
      // wrapper. Listeners registered through onClick and similar methods are not copied.
      return GameObject.Instantiate(obj.gameObject).GetComponent<FenvotecObject>();
    }

    #endregion // Static Methods

    /// <summary>
    /// Detaches the children from itself
    /// </summary>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject detachChildren()
    {
      // Children keep their world placement and move to the scene root.
      gameObject.transform.DetachChildren();
      return this;
    }

    /// <summary>
    /// Checks if this fenvotec object is a child of a parent
    /// </summary>
    /// <param name="parent">The fenvotec object that this object is suppose to check against</param>
    /// <returns>
    /// True if it is a child, else False.
    /// </returns>
    public bool isChildOf(FenvotecObject parent)
    {
      // Also true when parent is this object itself, or any ancestor further up.
      return gameObject.transform.IsChildOf(parent.gameObject.transform);
    }

    /// <summary>
    /// Gets a child at an index position
    /// </summary>
    /// <param name="index">The index</param>
    /// <returns>The child at that index</returns>
    public FenvotecObject getChild(int index)
    {
      return Fenvotec.GetOrCreate<FenvotecObject>(gameObject.transform.GetChild(index).gameObject);
    }

    /// <summary>
    /// Sets the name of the object to name
    /// </summary>
    /// <param name="name">The name to set the object to</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setName(string name)
    {
      this.gameObject.name = name;
      return this;
    }

    /// <summary>
    /// Enables or Disables the object collider depending on enabled value.
    /// </summary>
    /// <param name="enabled">Enables or disables the collider</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setCollidable(bool enabled)
    {
      // Covers colliders on children too. Disabled colliders stop both collisions and clicks that
      // rely on raycasts.
      foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
      {
        c.enabled = enabled;
      }

      return this;
    }

    /// <summary>
    /// Enables or Disables the object mesh renderers depending on enabled value.
    /// </summary>
    /// <param name="enabled">Enables or disables the visibility</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setVisible(bool enabled)
    {
      foreach (MeshRenderer m in gameObject.GetComponentsInChildren<MeshRenderer>())
      {
        m.enabled = enabled;
      }

      return this;
    }

    /// <summary>
    /// Enables the gameobject.
    /// </summary>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject enable()
    {
      this.gameObject.SetActive(true);
      return this;
    }

    /// <summary>
    /// Disables the gameobject.
    /// </summary>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject disable()
    {
      this.gameObject.SetActive(false);
      return this;
    }
    /// <summary>
    /// Sizing is delegated to GameObjectUtility.ScaleToFill, using the single value given.
    /// </summary>
    public FenvotecObject setSize(float size)
    {
      GameObjectUtility.ScaleToFill(gameObject, size);
      return this;
    }

    /// <summary>
    /// Set the parent of this object
    /// </summary>
    /// <param name="parent">The parent object to move this object two</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setParent(FenvotecObject parent)
    {
      if (parent == null)
      {
        this.gameObject.transform.parent = null;
        return this;
      }

      // worldPositionStays is false, so the current local values are kept relative to the new
      // parent and the object moves with it in world space.
      this.gameObject.transform.SetParent(parent.gameObject.transform, false);
      return this;
    }

    /// <summary>
    /// Set the parent of this object and specify worldPositionStays
    /// </summary>
    /// <param name="parent">The parent object to move this object to</param>
    /// <param name="worldPositionStays">If the pos,rot,scale vals need to stay the same</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setParent(FenvotecObject parent, bool worldPositionStays)
    {
      // Set parent to this object
      if (parent == null)
      {
        this.gameObject.transform.parent = null;
        return this;
      }

      this.gameObject.transform.SetParent(parent.gameObject.transform, worldPositionStays);
      return this;
    }

    /// <summary>
    /// Turns the game object so that its forward vector points at the given position
    /// </summary>
    /// <param name="x">The x coordinate</param>
    /// <param name="y">The y coordinate</param>
    /// <param name="z">The z coordinate</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject lookAt(params JsValue[] jsParameters)
    {
      // The arguments are parsed by Vector, so the same forms that Vector accepts apply here.
      this.gameObject.transform.LookAt((Vector3)new Vector(jsParameters));
      return this;
    }

    /// <summary>
    /// Creates a new parent that aligns with the current position of the FenvotecObject
    /// </summary>
    /// <returns>
    /// The new parent
    /// </returns>
    public FenvotecObject newParent()
    {
      // The new parent is created at the scene root with identity rotation and unit scale, placed
      // at this object's world position.
      Transform parentTransform = new GameObject().AddComponent<FenvotecObject>().gameObject.transform;
      parentTransform.position = this.gameObject.transform.position;
      // Assigning .parent keeps world placement, so this object does not move visually. Its local
      // position becomes zero.
      this.gameObject.transform.parent = parentTransform;
      return parentTransform.GetComponent<FenvotecObject>();
    }

    ///<summary>
    /// Sets the tag of the gameobject
    ///</summary>
    /// <param name="tag"> This parameter is of type string and is the new tag for the game object </param>
    /// <returns> it returns the gameobject with tag set on it </returns>
    public FenvotecObject setTag(string tag)
    {
      this.gameObject.tag = tag;
      return this;
    }

    /// <summary>
    /// Applies acceleration to this game object
    /// </summary>
    /// <param name="accleration">The acceleration vector</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject applyAcceleration(params JsValue[] jsParameters)
    {
      // A Rigidbody is added on first use. A new Rigidbody uses gravity by default, so the object
      // may start falling.
      Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

      if (rb == null)
      {
        rb = this.gameObject.AddComponent<Rigidbody>();
      }

      // Acceleration ignores mass and is applied over the physics step.
      rb.AddForce((Vector3)new Vector(jsParameters), ForceMode.Acceleration);
      return this;
    }

    /// <summary>
    /// Applies force to this game object
    /// </summary>
    /// <param name="force">The force vector</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject applyForce(params JsValue[] jsParameters)
    {
      Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

      if (rb == null)
      {
        rb = this.gameObject.AddComponent<Rigidbody>();
      }

      // Force is divided by mass and applied over the physics step.
      rb.AddForce((Vector3)new Vector(jsParameters), ForceMode.Force);
      return this;
    }

    /// <summary>
    /// Applies impulse to this game object
    /// </summary>
    /// <param name="impulse">The impulse vector</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject applyImpulse(params JsValue[] jsParameters)
    {
      Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

      if (rb == null)
      {
        rb = this.gameObject.AddComponent<Rigidbody>();
      }

      // Impulse is divided by mass and applied at once.
      rb.AddForce((Vector3)new Vector(jsParameters), ForceMode.Impulse);
      return this;
    }

    /// <summary>
    /// Applies a velocity change to this game object
    /// </summary>
    /// <param name="velocityChange">The velocity change</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject applyVelocityChange(params JsValue[] jsParameters)
    {
      Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

      if (rb == null)
      {
        rb = this.gameObject.AddComponent<Rigidbody>();
      }

      // Velocity change ignores mass and is applied at once.
      rb.AddForce((Vector3)new Vector(jsParameters), ForceMode.VelocityChange);
      return this;
    }

    /// <summary>
    /// Returns the direction agway from a given position
    /// </summary>
    /// <param name="position">Another point that you are moving away from</param>
    /// <returns>
    /// Returns a vector indicating the direction away from the given position
    /// </returns>
    public Vector awayDirection(params JsValue[] jsParameters)
    {
      // Normalizing a zero vector gives zero. That happens when the point coincides with this
      // object's position.
      return Vector.subtract(this.position, new Vector(jsParameters)).normalized;
    }

    /// <summary>
    /// Returns the direction towwards a given position
    /// </summary>
    /// <param name="position">Another point that you are moving towards</param>
    /// <returns>
    /// Returns a vector indicating the direction towards from the given position
    /// </returns>
    public Vector towardsDirection(params JsValue[] jsParameters)
    {
      return Vector.subtract(new Vector(jsParameters), this.position).normalized;
    }

    /// <summary>
    /// Sets the drag of this game object
    /// </summary>
    /// <param name="drag">The drag override: [0,n)</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setDrag(float drag)
    {
      Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

      if (rb == null)
      {
        rb = this.gameObject.AddComponent<Rigidbody>();
      }

      // Any physics setter adds a Rigidbody if one is missing, which also turns on gravity.
      rb.drag = drag;
      return this;
    }

    /// <summary>
    /// Sets the mass of this game object
    /// </summary>
    /// <param name="mass">The mass which defines how much a force can move the game object override: [0,n)</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setMass(float mass)
    {
      Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

      if (rb == null)
      {
        rb = this.gameObject.AddComponent<Rigidbody>();
      }

      rb.mass = mass;
      return this;
    }

    /// <summary>
    /// Sets if a game object is kinematic or not.
    /// </summary>
    /// <param name="kinematic">True or false</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setKinematic(bool kinematic)
    {
      Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

      if (rb == null)
      {
        rb = this.gameObject.AddComponent<Rigidbody>();
      }

      rb.isKinematic = kinematic;
      return this;
    }

    /// <summary>
    /// Sets gravity to true or false
    /// </summary>
    /// <param name="setGravity">True or false</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setGravity(bool setGravity)
    {
      Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

      if (rb == null)
      {
        rb = this.gameObject.AddComponent<Rigidbody>();
      }

      rb.useGravity = setGravity;
      return this;
    }

    /// <summary>
    /// Resets all forces to zero
    /// </summary>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject resetForces()
    {
      Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

      if (rb == null)
      {
        rb = this.gameObject.AddComponent<Rigidbody>();
      }

      // Clears motion only. Forces already queued for this step still apply.
      rb.velocity = Vector3.zero;
      rb.angularVelocity = Vector3.zero;
      return this;
    }

    private Component getComponent(Type type)
    {
      return gameObject.GetComponentInChildren(type);
    }

    /// <summary>
    /// Makes the object's material two sided 
    /// </summary>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject makeTwoSided()
    {
      Renderer ren = this.gameObject.GetComponent<Renderer>();
      if (ren == null)
      {
        return this;
      }
      Material mat = ren.material;
      if (mat == null)
      {
        return this;
      }

      // Only takes effect if the shader reads a _Cull property. Only the object's own renderer is
      // changed, not its children.
      mat.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);

      return this;
    }

    /// <summary>
    /// Sets the game object's material emission value with a color 
    /// </summary>
    /// <param name="col">The color</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject emission(params JsValue[] jsParameters)
    {
      // A new Color is parsed for each renderer, so invalid arguments throw on the first renderer.
      foreach (Renderer ren in gameObject.GetComponentsInChildren<Renderer>())
      {
        // Returning here ends the loop, so renderers after this point keep their old emission.
        if (ren == null)
        {
          return this;
        }
        Material mat = ren.material;
        if (mat == null)
        {
          return this;
        }

        mat.SetColor("_EmissionColor", (UnityEngine.Color)new Color(jsParameters));

        // The material is reported as changed after each write, so any tracking of modified
        // materials sees the new emission.
        ZALVETIX.GameObjects.Utility.MaterialUtility.MaterialChanged(mat, true);
      }
      return this;
    }
    /// <summary>
    /// Sets the tiling x and y for a texture
    /// </summary>
    /// <param name="x">The x tiling [0, n)</param>
    /// <param name="y">The y tiling [0, n)</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setTextureTiling(float x, float y)
    {
      Material mat = this.gameObject.GetComponent<Renderer>().material;

      Debug.Log("[setTextureTiling] mat.shader.name: " + mat.shader.name);

      // Repeat wrap is needed for tiling above 1 to repeat the texture instead of stretching its
      // edge pixels.
      mat.mainTexture.wrapMode = TextureWrapMode.Repeat;
      mat.EnableKeyword("_MainTex_SCALE_ON");
      // The z and w components (the offset) are left at 0. This relies on shader keyword and
      // property names and has no effect on shaders without them.
      mat.SetVector("_TextureScaleOffset", new Vector4(x, y));

      return this;
    }

    /// <summary>
    /// Set the main texture using a string or a Texture2D
    /// </summary>
    /// <param name="urlOrTexture">The string url or Texture2D object</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject texture(System.Object urlOrTexture)
    {
      // string case
      if (urlOrTexture is string)
      {
        // The URL load is asynchronous. This call returns at once and the texture is applied later
        // through the Texture2D branch.
        Core.Utilities.Singleton<AssetLoader>.Instance.LoadAssetFromUrl("tex", (string)urlOrTexture, (IAsset asset) =>
        {
          ImageAsset imageAsset = asset as ImageAsset;
          // Assets that are not images are ignored without any error.
          if (imageAsset == null)
          {
            return;
          }

          Texture2D tex = imageAsset.Image;
          texture(tex);
        });
      }
      else if (urlOrTexture is Texture2D)
      {
        Texture2D texture = (Texture2D)urlOrTexture;

        // The object may have been destroyed while the load was pending. The Unity null check on
        // this component catches that case.
        if (this == null || texture == null)
        {
          return this;
        }

        // Anisotropic filtering reduces blur when the texture is seen at a steep angle. Note that
        // this changes the shared texture.
        texture.anisoLevel = 5;

        Renderer renderer = this.gameObject.GetComponent<Renderer>();

        if (renderer == null)
        {
          return this;
        }

        Material mat = renderer.material;

        if (mat == null)
        {
          return this;
        }

        // Applies only to the object's own renderer, not to its children.
        mat.mainTexture = texture;

        ZALVETIX.GameObjects.Utility.MaterialUtility.MaterialChanged(this.gameObject);
      }

      return this;
    }
    
    /// <summary>
    /// Sets the render queue of the game object's material 
    /// </summary>
    /// <param name="queue">The int value of the render queue</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setRenderQueue(int queue)
    {
      gameObject.GetComponent<Renderer>().material.renderQueue = queue;

      ZALVETIX.GameObjects.Utility.MaterialUtility.MaterialChanged(gameObject);

      return this;
    }

    /// <summary>
    /// Sets the game object color 
    /// </summary>
    /// <param name="r">Red from 0 to 1</param>
    /// <param name="g">Green from 0 to 1</param>
    /// <param name="b">Blue from 0 to 1</param>
    /// <param name="a">Alpha (transparency) from 0 to 1</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setColor(params JsValue[] jsParameters)
    {
      Renderer renderer = this.gameObject.GetComponent<Renderer>();
      Material mat = null;

      if (renderer != null)
      {
        mat = renderer.material;
      }

      if (mat != null)
      {
        // Writes _Color on this object's own renderer only. Use setAllColor to include the
        // children.
        mat.SetColor("_Color", (UnityEngine.Color)new Color(jsParameters));

        ZALVETIX.GameObjects.Utility.MaterialUtility.MaterialChanged(mat, true);
      }
      return this;
    }

    /// <summary>
    /// Same as setColor, but applied to every renderer in the hierarchy.
    /// </summary>
    public FenvotecObject setAllColor(params JsValue[] jsParameters)
    {
      foreach (Renderer renderer in this.gameObject.GetComponentsInChildren<Renderer>())
      {
        Material mat = null;

        if (renderer != null)
        {
          mat = renderer.material;
        }

        if (mat != null)
        {
          mat.SetColor("_Color", (UnityEngine.Color)new Color(jsParameters));

          ZALVETIX.GameObjects.Utility.MaterialUtility.MaterialChanged(mat, true);
        }
      }
      return this;
    }

    /// <summary>
    /// Sets the render order 
    /// </summary>
    /// <param name="renderOrder">
    /// The order in which to show the game object. 0 is first in most cases.
    /// </param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setRenderOrder(float renderOrder)
    {
      foreach (Renderer ren in gameObject.GetComponentsInChildren<Renderer>())
      {
        if (ren == null)
        {
          return this;
        }
        Material mat = ren.material;
        if (mat == null)
        {
          return this;
        }

        // The fractional part is dropped. For example, 2000.7 becomes queue 2000.
        mat.renderQueue = (int) renderOrder;

        ZALVETIX.GameObjects.Utility.MaterialUtility.MaterialChanged(mat, true);
      }
      return this;
    }

    /// <summary>
    /// Sets the scale of the game object in local coordinates
    /// </summary>
    /// <param name="x">The x scale (positive - object is bigger, negative - object is smaller)</param>
    /// <param name="y">The y scale (positive - object is bigger, negative - object is smaller)</param>
    /// <param name="z">The z scale (positive - object is bigger, negative - object is smaller)</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setScale(params JsValue[] jsParameters)
    {
      // Sets the world scale. Unparenting makes localScale equal to world scale, and re-parenting
      // keeps that world scale. For example, under a parent scaled by 2, a value of 1 ends up as a
      // local scale of 0.5.
      Vector3 v3 = (Vector3)new Vector(jsParameters);
      Transform parentTransform = this.gameObject.transform.parent;

      if (parentTransform == null)
      {
        this.gameObject.transform.localScale = v3;
      }
      else
      {
        this.gameObject.transform.parent = null;
        this.gameObject.transform.localScale = v3;
        this.gameObject.transform.parent = parentTransform;
      }
      return this;
    }

    /// <summary>
    /// Sets the scale of the game object in relative to its parent coordinates
    /// </summary>
    /// <param name="x">The x scale (positive - object is bigger, negative - object is smaller)</param>
    /// <param name="y">The y scale (positive - object is bigger, negative - object is smaller)</param>
    /// <param name="z">The z scale (positive - object is bigger, negative - object is smaller)</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject setLocalScale(params JsValue[] jsParameters)
    {
      Vector3 v3 = (Vector3)new Vector(jsParameters);
      this.gameObject.transform.localScale = v3; 
      return this;
    }

    /// <summary>
    /// Sets the rotation of a game object
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public FenvotecObject setRotation(params JsValue[] jsParameters)
    {
      // Euler angles in degrees, set in world space.
      this.gameObject.transform.rotation = Quaternion.Euler((Vector3)new Vector(jsParameters));
      return this;
    }

    /// <summary>
    /// Sets the position of a game object
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public FenvotecObject setPosition(params JsValue[] jsParameters)
    {
      this.gameObject.transform.position = (Vector3)new Vector(jsParameters);
      return this;
    }

    /// <summary>
    /// Sets the rotation of a game object relative to its parent transform
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public FenvotecObject setLocalRotation(params JsValue[] jsParameters)
    {
      this.gameObject.transform.localRotation = Quaternion.Euler((Vector3)new Vector(jsParameters));
      return this;
    }

    /// <summary>
    /// Sets the position of a game object relative to its parent transform
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public FenvotecObject setLocalPosition(params JsValue[] jsParameters)
    {
      this.gameObject.transform.localPosition = (Vector3)new Vector(jsParameters);
      return this;
    }

    /// <summary>
    /// Moves a game object with respect to its local coordinates
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public FenvotecObject move(params JsValue[] jsParameters)
    {
      // Translate defaults to the object's local axes, so rotating the object changes the
      // direction of travel.
      gameObject.transform.Translate((Vector3)new Vector(jsParameters));
      return this;
    }

    /// <summary>
    /// Rotates a game object with respect to its local coordinates
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public FenvotecObject rotate(params JsValue[] jsParameters)
    {
      gameObject.transform.Rotate((Vector3)new Vector(jsParameters));
      return this;
    }

    #region Other Utility Methods
    /// <summary>
    /// Changes the scale of the game object in local coordinates
    /// </summary>
    /// <param name="x">The x multiplier [0, n)</param>
    /// <param name="y">The y multiplier [0, n)</param>
    /// <param name="z">The z multiplier [0, n)</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject changeScale(params JsValue[] jsParameters)
    {
      Vector3 v3 = (Vector3)new Vector(jsParameters);
      Vector3 currentScale = this.gameObject.transform.localScale;

      // Multiplies component by component. For example, a scale of (2, 1, 1) changed by (0.5, 3,
      // 1) becomes (1, 3, 1).
      this.gameObject.transform.localScale = new Vector3(
        currentScale.x * v3.x,
        currentScale.y * v3.y,
        currentScale.z * v3.z
        );

      return this;
    }

    public FenvotecObject addBehaviour(JsValue behaviour, params JsValue[] jsValues)
    {
      JsValue innerObject = null;

      // A string is looked up by name in the registry, and an object is used as it is. Any other
      // type is ignored.
      switch (behaviour.Type)
      {
        case Jint.Runtime.Types.String:
          innerObject = BehaviourRegistry.CreateBehaviour(behaviour.AsString(), jsValues);
          break;
        case Jint.Runtime.Types.Object:
          innerObject = behaviour;
          break;
      }

      if (innerObject != null)
      {
        ObjectInstance behaviourObject = innerObject.AsObject();
        JsValue addMethod = behaviourObject.Get("addObject");
        // Behaviours without an addObject function are accepted but are never attached to this
        // object.
        if (addMethod != JsValue.Null && addMethod != JsValue.Undefined && addMethod != null)
        {
          addMethod.Call(innerObject, new[] { JsValue.FromObject(ScriptManager.Instance.Engine, this) });
        }
      }
      return this;
    }
    #endregion

    #region Plane related Methods
    /// <summary>
    /// Returns whether this object is considered a "plane"
    /// </summary>
    public bool isPlane()
    {
      Plane plane = this.GetComponent<Plane>();

      if (plane != null)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns the plane reference of this FenvotecObject if it's considered a "plane".
    /// Otherwise returns null.
    /// </summary>
    public Plane getPlane()
    {
      return this.GetComponent<Plane>();
    }

    /// <summary>
    /// Associates the specified FenvotecObject as an anchor for this FenvotecObject, given
    /// that this FenvotecObject is considered a "plane". Does nothing if this FenvotecObject
    /// is not a plane.
    /// </summary>
    /// <param name="obj">The FenvotecObject to anchor</param>
    /// <returns>Itself for chaining</returns>
    public FenvotecObject anchor(FenvotecObject obj)
    {
      Plane currentPlane = this.GetComponent<Plane>();

      // Does nothing when this object carries no Plane component.
      if(currentPlane != null){
        currentPlane.anchor(obj);
      }

      return this;
    }

    #endregion

    #region Scale Related Methods

    /// <summary>
    /// Scales this object to fill a target size
    /// </summary>
    /// <param name="x">The target's x size: [0,n)</param>
    /// <param name="y">The target's y size: [0,n)</param>
    /// <param name="z">The target's z size: [0,n)</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject scaleToFill(params JsValue[] jsParameters)
    {
      Vector3 v3 = (Vector3)new Vector(jsParameters);

      // Renderer bounds are in world space and already include the current scale, so the current
      // scale is multiplied by target / size.
      Bounds bounds = GameObjectUtility.GetCombinedRendererBounds(gameObject);

      // current transform scale of the game object
      Vector3 scale = this.gameObject.transform.localScale;

      // calculate scale based on original size
      scale.x = (v3.x * scale.x) / bounds.size.x;
      // For example, with a target of 2, a current scale of 1 and a bounds size of 4, the new
      // scale is 0.5. A bounds size of 0 gives infinity.
      scale.y = (v3.y * scale.y) / bounds.size.y;
      scale.z = (v3.z * scale.z) / bounds.size.z;

      // If any axis overflows because it has zero size, the scale is reset to one instead of being
      // applied. Each axis is scaled on its own, so proportions can change.
      this.gameObject.transform.localScale = (float.IsInfinity(scale.x) || float.IsInfinity(scale.y) || float.IsInfinity(scale.z)) ? Vector3.one : scale;
      return this;
    }

    /// <summary>
    /// Scales this object to fit within a target size (provides uniform scaling)
    /// </summary>
    /// <param name="x">The target's x size: [0,n)</param>
    /// <param name="y">The target's y size: [0,n)</param>
    /// <param name="z">The target's z size: [0,n)</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject scaleToFit(params JsValue[] jsParameters)
    {
      Vector3 v3 = (Vector3)new Vector(jsParameters);

      Bounds bounds = GameObjectUtility.GetCombinedRendererBounds(gameObject);
      Vector3 scale = this.gameObject.transform.localScale;

      // calculate scale based on original size 
      var xScale = (v3.x * scale.x) / bounds.size.x;
      var yScale = (v3.y * scale.y) / bounds.size.y;
      var zScale = (v3.z * scale.z) / bounds.size.z;


      // The smallest factor keeps the object within the target on every axis. For example, targets
      // of (2, 2, 2) against bounds of (4, 1, 2) give 0.5, 2 and 1, so 0.5 is used.
      var minScale = Mathf.Min(xScale, yScale, zScale);

      this.gameObject.transform.localScale = float.IsInfinity(minScale) ? Vector3.one : new Vector3(minScale, minScale, minScale);
      return this;
    }

    #endregion

    #region Events
    /// <summary>
    /// Shows the GameObject
    /// </summary>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject show()
    {
      // Colliders are toggled together with visibility, so a hidden object cannot be clicked or
      // hit.
      setCollidable(true);
      setVisible(true);
      return this;
    }

    /// <summary>
    /// Hides the GameObject
    /// </summary>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject hide()
    {
      setCollidable(false);
      setVisible(false);
      return this;
    }

    /// <summary>
    /// Sets the on click listner for the game object 
    /// </summary>
    /// <param name="callback">The callback function with the parameter "obj" which is the target Fenvotec game object</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject onClick(JsValue callback)
    {
      ScriptManager.Instance.ScriptInputHandler.AddOnClick(this, callback);
      return this;
    }

    /// <summary>
    /// Sets the on click down listner for the game object 
    /// </summary>
    /// <param name="callback">The callback function with the parameter "obj" which is the target Fenvotec game object</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject onClickDown(JsValue callback)
    {
      ScriptManager.Instance.ScriptInputHandler.AddOnDown(this, callback);
      return this;
    }

    /// <summary>
    /// Sets the on click hold listner for the game object 
    /// </summary>
    /// <param name="callback">The callback function with the parameter "obj" which is the target Fenvotec game object</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject onClickHold(JsValue callback)
    {
      ScriptManager.Instance.ScriptInputHandler.AddOnHold(this, callback);
      return this;
    }

    /// <summary>
    /// Sets the on click release listner for the game object 
    /// </summary>
    /// <param name="callback">The callback function with the parameter "obj" which is the target Fenvotec game object</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject onClickUp(JsValue callback)
    {
      ScriptManager.Instance.ScriptInputHandler.AddOnRelease(this, callback);
      return this;
    }

    /// <summary>
    /// Sets the on collision listner for the game object 
    /// </summary>
    /// <param name="callback">The callback function with the parameter "obj" which is the target Fenvotec game object</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject onCollision(JsValue callback)
    {
      // The last flag selects collision (false) or trigger (true) events.
      ScriptManager.Instance.ScriptEventHandler.AddOnCollision(this, callback, false);
      return this;
    }

    /// <summary>
    /// Sets the on trigger listner for the game object 
    /// </summary>
    /// <param name="callback">The callback function with the parameter "obj" which is the target Fenvotec game object</param>
    /// <returns>
    /// Itself for chaining
    /// </returns>
    public FenvotecObject onTrigger(JsValue callback)
    {
      ScriptManager.Instance.ScriptEventHandler.AddOnCollision(this, callback, true);
      return this;
    }
    #endregion

    #region animation

    /// <summary>
    /// Gets an array of animations attached to this object
    /// </summary>
    /// <returns>An array of FenvotecAnimation</returns>
    public FenvotecAnimation[] getAnimations()
    {
      Animation[] unityAnimations = this.gameObject.GetComponentsInChildren<Animation>();
      // Each Unity Animation is converted through an explicit cast into a new wrapper array.
      return Array.ConvertAll<Animation, FenvotecAnimation>(unityAnimations, a => (FenvotecAnimation)a);
    }
    #endregion

    #region bounds
    public FenvotecObject enableTransformBox()
    {
      if (this.transformBox == null)
      {
        // The box is created once and reused afterwards. Later calls only reactivate it.
        this.transformBox = ScriptManager.Instance.ExhibitBoxFactory.Create().GetComponent<TransformBox>();
        this.transformBox.gameObject.SetActive(true);

        this.transformBox.SetFenvotecObject(this);

        return this;
      }

      // Only an inactive box is re-bound to this object. An already active box is left as it is.
      if (!this.transformBox.gameObject.activeSelf)
      {
        this.transformBox.gameObject.SetActive(true);
        this.transformBox.SetFenvotecObject(this);
      }

      return this;
    }

    public FenvotecObject disableTransformBox()
    {
      if (this.transformBox != null)
      {
        // This object is detached before the box is deactivated, because deactivating a parent
        // also deactivates its children.
        gameObject.transform.SetParent(null);
        this.transformBox.gameObject.SetActive(false);
      }

      return this;
    }

    public FenvotecObject configTransformBox(object options)
    {
      if (this.transformBox != null)
      {
        this.transformBox.config(options);
      }

      return this;
    }
    #endregion
  }
}
