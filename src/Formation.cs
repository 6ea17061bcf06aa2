/*
 * Builds the group of dancers shown on screen and rebuilds it whenever a message asks for a new
 * formation. Character prefabs are loaded once from an asset bundle into dancersHash, keyed by
 * character key or by "key-subName". Each build picks the main character (or a random one), loads
 * the dance's override controller, lets the main prefab's specializer set the group size and slot
 * assignment, instantiates the templates under this object and lays them out. The offset value
 * modulo NumberOfSpecialFormation selects one of six formation cases and is shared by sizing,
 * assignment, placement and the override hooks. Requests arrive through SendMessage and all end in
 * SetFormationSub, which tears down the old group before building the new one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Formation : MonoBehaviour {
    /// <summary>
    /// Offset is reduced modulo this value everywhere, so formation cases run 0 to 5; for example,
    /// offset 7 selects case 1.
    /// </summary>
    public const int NumberOfSpecialFormation = 6;

    #region field
    /// <summary>
    /// Invoked at the end of every SetFormationSub run that does not stop on a build error,
    /// including runs with SkipFormation.
    /// </summary>
    [HideInInspector]
    public FormationCallbackReceiver callbackReceiver;
    /// <summary>
    /// Prefab templates chosen for each slot of the current build; slot 0 is always the main
    /// dancer's prefab, and the array is recreated per build.
    /// </summary>
    protected GameObject[] mDancers;
    /// <summary>
    /// Pool of appearance effects; SetEffect picks one at random and uses it for every dancer
    /// without its own override.
    /// </summary>
    public GameObject[] effects;
    public GameObject prefabIndicator;
    protected bool isIntroduction;
    /// <summary>
    /// Maps a character key, or "key-subName" for sub-variants, to the loaded prefab; entries are
    /// only ever added, so a prefab is loaded once.
    /// </summary>
    protected Hashtable dancersHash;
    /// <summary>
    /// Instantiated dancers of the current build; null from DestroyChildren until CreateChildren
    /// finishes, and stays null if the build fails.
    /// </summary>
    protected GameObject[] dancersWork;
    /// <summary>
    /// Override controller loaded for the current build; CleanResource unloads it before the next
    /// one is loaded.
    /// </summary>
    protected RuntimeAnimatorController controller;
    protected SAAbstractManager manager;
    /// <summary>
    /// Read from the manager's object in component order; SwitchBand uses index 0 for "Low" and
    /// index 1 for "Hi".
    /// </summary>
    protected SAAbstractDataSource[] dataSources;
    protected int mOffset;
    protected LoadAssetFromAssetBundle loadAssetFromAssetBundle;
    /// <summary>
    /// Cache for sharedInstance; it is only filled on first access, not in Awake.
    /// </summary>
    protected static Formation mFormation;
    protected GameObject rootEffect;
    /// <summary>
    /// Shuffled bags of keys; a refill happens only when a bag is empty, so every key is drawn once
    /// before any repeats.
    /// </summary>
    protected Queue<string> randomCharacterKeys;
    protected Queue<string> randomDanceKeys;
    /// <summary>
    /// Last key drawn from each bag; a refill whose first key equals it moves that key to the back
    /// to avoid an immediate repeat.
    /// </summary>
    protected string lastCharacterKey;
    protected string lastDanceKey;
    #endregion

    #region Singleton
    /// <summary>
    /// Static and true until the first complete build; PrepareDancers reads it before
    /// SetFormationSub clears it, so only the first build pauses appearances.
    /// </summary>
    protected static bool isFirst = true;
    public static Formation sharedInstance {
        get {
            if (mFormation == null) {
                // FindObjectOfType returns null when no instance exists, and the lookup is retried
                // on the next access.
                mFormation = FindObjectOfType<Formation>();
            }
            return mFormation;
        }
    }

    public Hashtable DancersHash {
        get { return dancersHash; }
    }

    /// <summary>
    /// Maps an instance name of the form "prefab_&lt;name&gt;(Clone)" to the character's display
    /// text; AddDancerNames fills it.
    /// </summary>
    private Hashtable dancerNames;
    public Hashtable DancerNames {
        get { return dancerNames; }
    }

    /// <summary>
    /// Returns the live instances, not the templates, and yields null while a rebuild is between
    /// teardown and creation.
    /// </summary>
    public GameObject[] dancers {
        get { return dancersWork; }
    }
    #endregion

    #region Property
    public string mainCharacterKey {
        get;
        protected set;
    }

    public bool isFromMenu {
        get;
        protected set;
    }
    #endregion
    #region Formation spaces
    /// <summary>
    /// x is the sideways gap between neighbours; y scales the depth between triangle rows.
    /// </summary>
    public Vector2 space = Vector2.one;
    public bool isCenter = true;
	#endregion

    /// <summary>
    /// Grows by one with each shake and is never wrapped itself; only its remainder modulo
    /// NumberOfSpecialFormation matters.
    /// </summary>
    public int offset {
        get {
            return mOffset;
        }
        protected set {
            mOffset = value;
        }
    }

    /// <summary>
    /// A key whose rental status is not Available is replaced by the default key, so
    /// mainCharacterKey always names an Available or default character.
    /// </summary>
    public void SetMainCharacterKey(string key) {
        if (RentalDancerManager.sharedInstance.GetDancerStatus(key) != RentalDancerManager.DancerStatus.Available) {
            key = "Alpaca0000";
        }
        mainCharacterKey = key;
    }

    /// <summary>
    /// When no SAAbstractManager exists the component disables itself and returns, so everything
    /// below stays uninitialised and Start and LateUpdate do not run while it is disabled.
    /// </summary>
    private void Awake() {
        mainCharacterKey = "Alpaca0000";
        isIntroduction = SaveData.isIntroduction;

        manager = FindObjectOfType<SAAbstractManager>();
        if (manager == null) {
            enabled = false;
            return;
        }

        dataSources = manager.GetComponents<SAAbstractDataSource>();
        loadAssetFromAssetBundle = GetComponent<LoadAssetFromAssetBundle>();

        // The object and the separately rooted effect parent both survive scene loads, keeping
        // loaded prefabs and effects alive.
        DontDestroyOnLoad(gameObject);

        isFromMenu = false;

        rootEffect = new GameObject("Root Effect");
        DontDestroyOnLoad(rootEffect);

        randomCharacterKeys = new Queue<string>();
        randomDanceKeys = new Queue<string>();
    }

    private void Start() {
        // The hashes are created here, before the first SetFormation message, because
        // UpdateDancers and AddDancerNames write into them.
        this.dancersHash = new Hashtable();
        this.dancerNames = new Hashtable();

        // UpdateDancer makes the first build load all character prefabs before creating the group.
        SendMessage("SetFormation", FormationFlag.UpdateDancer);
    }

    private void LateUpdate() {

        // Only a rented main character is checked each frame; any other case falls through to
        // hiding the timer.
        if (dancersWork != null && dancersWork.Length > 0 && RentalDancerManager.sharedInstance.isRentalDancer(mainCharacterKey)) {
            long rentalRestPeriodTick = RentalDancerManager.sharedInstance.RentalRestPeriodTick(mainCharacterKey);
            // A negative remaining time means the rental has expired, so the group is rebuilt with
            // the default character.
            if (rentalRestPeriodTick < 0) {
                this.mainCharacterKey = "Alpaca0000";
                SendMessage("SetFormationSub", FormationFlag.None);
            }
            else if (new TimeSpan(rentalRestPeriodTick).TotalSeconds <= 30) {
                UIManager.sharedInstance.show_RentalTimer();
                UIManager.sharedInstance.set_RentalTimer(rentalRestPeriodTick);
                return;
            }
        }
        UIManager.sharedInstance.hide_RentalTimer();
    }

    private void SetFormation(FormationFlag flag) {
        // Without SkipFormation a menu-driven request starts again from formation case 0.
        if ((flag & FormationFlag.SkipFormation) == 0) {
            offset = 0;
        }
        SendMessage("SetFormationSub", FormationFlag.FromMenu | flag);
    }

    /// <summary>
    /// Walks the key list cyclically from the current key and returns the first Available key.
    /// Adding keys.Length before the modulo keeps a backward step non-negative: for keys [A,B,C]
    /// with current A and direction -1, (0+3-1)%3 gives C. At most keys.Length steps are tried; if
    /// none is Available the default key is returned, and with an empty list the current key comes
    /// back unchanged. A current key not in the list gives index -1, so +1 starts at the first key.
    /// </summary>
    private static string GetNextKey(string[] keys, string currentKey, int direction) {
        int c = Array.IndexOf(keys, currentKey);
        for (int i = keys.Length; i > 0; i--) {
            c = (c + keys.Length + direction) % keys.Length;
            currentKey = keys[c];
            if (RentalDancerManager.sharedInstance.GetDancerStatus(currentKey) == RentalDancerManager.DancerStatus.Available) {
                break;
            }
            // Reset after each failed candidate so that running out of steps leaves the default
            // key, not an unavailable one.
            currentKey = "Alpaca0000";
        }
        return currentKey;
    }

    private void SetFormationNextCharacter() {
        string[] characterKeys = ResourceData.GetCharacterKeys();
        Debug.Log("characterKeys.Length: " + characterKeys.Length);
        if (characterKeys == null) return;

        mainCharacterKey = GetNextKey(characterKeys, mainCharacterKey, +1);
        SendMessage("SetFormationSub", FormationFlag.None);
    }

    private void SetFormationPreviousCharacter() {
        string[] characterKeys = ResourceData.GetCharacterKeys();
        if (characterKeys == null) return;

        mainCharacterKey = GetNextKey(characterKeys, mainCharacterKey, -1);
        SendMessage("SetFormationSub", FormationFlag.None);
    }

    private void SetFormationShake() {
        // The random main character and a null key skip the dance-change check and always advance
        // the formation.
        if (mainCharacterKey != null && mainCharacterKey != "Random0000") {
            DanceChangeState danceChange = ResourceData.GetCharacterDanceChange(mainCharacterKey);
            if (danceChange != DanceChangeState.NO) {
                // YESplus changes both the dance and the formation; the other non-NO states change
                // only the dance.
                if (danceChange == DanceChangeState.YESplus) {
                    ++offset;
                }
                SendMessage("SetFormationSub", FormationFlag.RandomDance);
                return;
            }
        }
        ++offset;
        SendMessage("SetFormationSub", FormationFlag.None);
    }

    /// <summary>
    /// Resets the formation to case 0 before moving to the next character.
    /// </summary>
    private void SetFormationShakeFree() {
        offset = 0;
        SendMessage("SetFormationNextCharacter");
    }

    protected void SendMessageWithGameObjects(string methodName, GameObject[] param) {
        // Receivers always get an array, empty rather than null, when no dancers exist.
        if (param == null) {
            param = new GameObject[0];
        }
        SendMessage(methodName, param);
    }

    /// <summary>
    /// Full rebuild pipeline. Nested iterators are driven by hand, forwarding each yielded value so
    /// their waits happen inside this one. The order matters: old dancers are released and
    /// destroyed and the old controller unloaded before Resources.UnloadUnusedAssets, so their
    /// assets can be freed before new ones load. Shadows are disabled around creation and
    /// re-enabled even when creation fails; on failure placement, preparation and the callback are
    /// skipped. With SkipFormation only the optional prefab update and the callback run.
    /// </summary>
    IEnumerator SetFormationSub(FormationFlag flag) {
        if ((flag & FormationFlag.UpdateDancer) != 0) {
            IEnumerator it = this.UpdateDancers();
            while (it.MoveNext()) yield return it.Current;
        }

        if ((flag & FormationFlag.SkipFormation) == 0) {
            isFromMenu = (flag & FormationFlag.FromMenu) != 0;

            SendMessageWithGameObjects("Release", this.dancersWork);

            SendMessageUtility.SafeSendMessage(ShadowFixed.sharedInstance, "DisableReceiveShadows", null);
            this.DestroyChildren();
            this.CleanResource();

            Resources.UnloadUnusedAssets();

            ResultCreateChildren resultCreateChildren = new ResultCreateChildren();
            {
                IEnumerator it = this.CreateChildren(flag, resultCreateChildren);
                while (it.MoveNext()) yield return it.Current;
            }

            SendMessageUtility.SafeSendMessage(ShadowFixed.sharedInstance, "EnableReceiveShadows", null);

            if (resultCreateChildren.isError) {
                yield break;
            }
            this.PlaceDancers(resultCreateChildren.enabledFaceToFace);
            this.PrepareDancers();

            SendMessageWithGameObjects("Prepare", this.dancersWork);

            // The introduction path runs only for the first successful build.
            isIntroduction = false;
            if (isFirst) {
                isFirst = false;
            }
        }

        if (callbackReceiver != null) {
            this.callbackReceiver();
        }
    }

    /// <summary>
    /// Rebinds every material on the prefab's renderers, and on any IMaterialCollection components,
    /// to the shader Shader.Find returns for the same name. All names are read before any is
    /// reassigned. The shared materials are changed, so every instance made later from the prefab
    /// uses the rebound shaders.
    /// </summary>
    private void FixedShaders(GameObject go) {
        if (go == null) return;

        var transforms = new List<Transform>();
        GameObjectUtility.GetAllTransform(go.transform, ref transforms);

        var renderers = GameObjectUtility.GetComponentsInChildren<Renderer>(transforms);
        foreach (var renderer in renderers) {
            var materials = renderer.sharedMaterials;

            string[] shaderNames = new string[materials.Length];
            for (int i = 0; i < materials.Length; i++) {
                shaderNames[i] = materials[i].shader.name;
            }

            for (int i = 0; i < materials.Length; i++) {
                materials[i].shader = Shader.Find(shaderNames[i]);
            }
        }

        {
            IMaterialCollection[] collections = GameObjectUtility.GetInterfaces<IMaterialCollection>(go);
            foreach (var collection in collections)
            {
                var materials = collection.materials;

                string[] shaderNames = new string[materials.Length];
                for (int i = 0; i < materials.Length; i++) {
                    shaderNames[i] = materials[i].shader.name;
                }

                for (int i = 0; i < materials.Length; i++) {
                    materials[i].shader = Shader.Find(shaderNames[i]);
                }
            }
        }
    }

    private void AddDancerNames(string characterName, string characterKey)
    {
        // Unity names an instantiated prefab with a "(Clone)" suffix, so this key matches the name
        // of the objects CreateChildren creates.
        string dancerName = "prefab_" + characterName + "(Clone)";
        if (dancerNames.Contains(dancerName)) return;

        // Sub-variants are stored under their own names but get the parent character's display
        // text.
        string characterText = ResourceData.GetTextName(characterKey);
        dancerNames.Add(dancerName, characterText);
    }

    /// <summary>
    /// Loads every character prefab, and its sub-variant prefabs, that dancersHash lacks yet. Each
    /// loaded prefab gets its shaders rebound and its specializer attached before it is stored. A
    /// key already in the hash is skipped whole, so its sub-variants are only looked at on the
    /// first pass that loads the main prefab.
    /// </summary>
    private IEnumerator UpdateDancers() {
        string[] characterKeys = ResourceData.GetCharacterKeys();

        // The key sets may change here, so both shuffle bags are emptied and refilled from the new
        // sets on the next draw.
        this.randomCharacterKeys.Clear();
        this.randomDanceKeys.Clear();

        foreach (string characterKey in characterKeys) {
            if (!dancersHash.Contains(characterKey)) {
                string characterName = ResourceData.GetCharacterName(characterKey);
                if (characterName != null) {
                    string assetName = "prefab_" + characterName + ".prefab";
                    var result = new ResultLoadAsset<GameObject>();
                    IEnumerator it = this.loadAssetFromAssetBundle.LoadAsset<GameObject>(result, assetName, characterName);
                    while (it.MoveNext()) yield return it.Current;
                    if (result.asset == null) {
                        // A failed main load skips this key's sub-variants as well; the key is
                        // tried again on the next update because it is still absent.
                        continue;
                    }

                    Debug.Log(characterName);

                    FixedShaders(result.asset);
                    GameObjectUtility.GetSpecializerController(result.asset).Attach();
                    dancersHash.Add(characterKey, result.asset);

                    AddDancerNames(characterName, characterKey);
                }
                string[] subNames = ResourceData.GetCharacterSubNames(characterKey);
                if (subNames != null) {
                    foreach (string subName in subNames) {
                        string assetName = "prefab_" + subName + ".prefab";
                        var result = new ResultLoadAsset<GameObject>();
                        IEnumerator it = this.loadAssetFromAssetBundle.LoadAsset<GameObject>(result, assetName, subName);
                        while (it.MoveNext()) yield return it.Current;
                        if (result.asset == null) {
                            continue;
                        }

                        Debug.Log(characterName + " - " + subName);

                        FixedShaders(result.asset);
                        GameObjectUtility.GetSpecializerController(result.asset).Attach();
                        dancersHash.Add(characterKey + "-" + subName, result.asset);

                        AddDancerNames(subName, characterKey);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears dancersWork and destroys every child that owns an Animator, after detaching its
    /// controller. Destroy takes effect at the end of the frame, so DetachChildren unhooks all
    /// children at once and keeps the new group's GetComponentsInChildren from seeing the old ones;
    /// children without an Animator anywhere below them are only detached.
    /// </summary>
    private void DestroyChildren() {
        dancersWork = null;
        Animator[] animators = this.transform.GetComponentsInChildren<Animator>();
        for (int i = 0; i < animators.Length; ++i) {
            animators[i].runtimeAnimatorController = null;
            Destroy(animators[i].gameObject);
        }
        this.transform.DetachChildren();
    }

    private void CleanResource() {
        if (this.controller != null) {
            Resources.UnloadAsset(this.controller);
            this.controller = null;
        }
    }

    /// <summary>
    /// Refills the bag with a random permutation of all character keys when empty. Example: keys
    /// [A,B,C], last key B, shuffle [B,C,A] becomes [C,A,B]. With one key the rotation changes
    /// nothing, so that key repeats.
    /// </summary>
    private string GetRandomCharacterKey() {
        if (randomCharacterKeys.Count <= 0) {
            Debug.Log("Empty randomCharacterKeys.");

            string[] characterKeys = ResourceData.GetCharacterKeys();
            ArrayList list = new ArrayList(characterKeys);

            while (list.Count > 0) {
                int index = UnityEngine.Random.Range(0, list.Count);
                string key = list[index] as string;
                list.RemoveAt(index);

                randomCharacterKeys.Enqueue(key);
            }

            if ((lastCharacterKey != null) && (lastCharacterKey == randomCharacterKeys.Peek())) {
                string key = randomCharacterKeys.Dequeue();
                randomCharacterKeys.Enqueue(key);
            }
        }

        return randomCharacterKeys.Dequeue();
    }

    /// <summary>
    /// Same shuffle bag as GetRandomCharacterKey, but names appearing more than once in the dance
    /// list are enqueued only once.
    /// </summary>
    private string GetRandomDanceKey() {
        if (randomDanceKeys.Count <= 0) {
            Debug.Log("Empty randomDanceKeys.");

            string[] danceKeys = ResourceData.GetCharacterDanceNames();
            ArrayList list = new ArrayList(danceKeys);

            while (list.Count > 0) {
                int index = UnityEngine.Random.Range(0, list.Count);
                string key = list[index] as string;
                list.RemoveAt(index);

                if (!randomDanceKeys.Contains(key)) {
                    randomDanceKeys.Enqueue(key);
                }
            }

            if ((lastDanceKey != null) && (lastDanceKey == randomDanceKeys.Peek())) {
                string key = randomDanceKeys.Dequeue();
                randomDanceKeys.Enqueue(key);
            }
        }

        return randomDanceKeys.Dequeue();
    }
    
    /// <summary>
    /// Creates the new group. Any of a missing dance key, a main prefab absent from dancersHash
    /// (the Hashtable indexer gives null), an empty dance name or a failed controller load sets
    /// isError and stops before anything is instantiated. An OverrideDance on the main prefab
    /// replaces the dance even when one was drawn at random, and face-to-face support is looked up
    /// from the final name.
    /// </summary>
    private IEnumerator CreateChildren(FormationFlag flag, ResultCreateChildren resultCreateChildren) {
        resultCreateChildren.isError = false;
        string characterKey = this.mainCharacterKey;
        // Random draws each build's character from the available ones.
        if (characterKey == "Random0000") {
            do {
                characterKey = GetRandomCharacterKey();
            } while (RentalDancerManager.sharedInstance.GetDancerStatus(characterKey) != RentalDancerManager.DancerStatus.Available);
            // Remembered so the next refill of the character bag does not start with this key.
            this.lastCharacterKey = characterKey;
        }

        string danceName;
        if ((flag & FormationFlag.RandomDance) != 0) {
            danceName = GetRandomDanceKey();

            if (danceName == null) {
                resultCreateChildren.isError = true;
                yield break;
            }
            this.lastDanceKey = danceName;
        } else {
            danceName = ResourceData.GetCharacterDanceName(characterKey);
        }

        GameObject mainDancer = this.dancersHash[characterKey] as GameObject;

        if (mainDancer == null) {
            resultCreateChildren.isError = true;
            yield break;
        }

        var overrideDance = mainDancer.GetComponent<OverrideDance>();
        if (overrideDance != null && !string.IsNullOrEmpty(overrideDance.overrideDanceName))
        {
            danceName = overrideDance.overrideDanceName;
        }

        if (string.IsNullOrEmpty(danceName)) {
            resultCreateChildren.isError = true;
            yield break;
        }

        resultCreateChildren.enabledFaceToFace = ResourceData.IsFaceToFace(danceName);

        // The controller is loaded as "Motions/<dance>.overrideController".
        string path = "Motions/" + danceName;
        var result = new ResultLoadAsset<AnimatorOverrideController>();
        IEnumerator it = loadAssetFromAssetBundle.LoadAsset<AnimatorOverrideController>(result, path + ".overrideController", danceName);
        while (it.MoveNext()) yield return it.Current;
        if (result.asset == null) {
            resultCreateChildren.isError = true;
            yield break;
        }
        this.controller = result.asset;

        {
            var specializer = GameObjectUtility.GetSpecializerController(mainDancer);
            // The main template is reset here; ResetValue resets the other distinct templates
            // after assignment.
            specializer.OnReset();
        }

        // The group size comes from the formation index, and the array must exist before
        // MakeRemainderList fills slot 0.
        int numberOfDancers = GetNumberOfDancer(mainDancer);
        mDancers = new GameObject[numberOfDancers];

        // Builds the pool of backdancers and also stores the main prefab in slot 0.
        ArrayList remainderList = MakeRemainderList(characterKey);
        AssignDancers(characterKey, remainderList);

        // Runs after the default assignment so per-prefab overrides see the filled slots.
        OverrideDancers(characterKey, remainderList);

        this.ResetValue();

        var dancerList = new List<GameObject>();
        for (int i = 0; i < mDancers.Length; i++) {
            var go = Instantiate(mDancers[i]) as GameObject;
            // 踊り子のスペシャライザを起動
            var specializer = GameObjectUtility.GetSpecializerController(go);
            specializer.Attach();
            // Each instance is told its slot index and the group size.
            specializer.OnInitialize(i, mDancers.Length);
            go.transform.parent = this.transform;

            Animator animator = go.GetComponent<Animator>();
            if (animator != null) {
                AnimatorOverrideController baseController = controller as AnimatorOverrideController;
                if (baseController != null) {
                    AnimatorOverrideController newController = specializer.OnSetAnimation(baseController);

                    // A specializer may return its own controller derived from the base one; null
                    // keeps the shared base controller.
                    animator.runtimeAnimatorController = newController != null ? newController : baseController;
                } else {
                    animator.runtimeAnimatorController = controller;
                }
            }

            ActDancer actDancer = go.GetComponent<ActDancer>();
            if (actDancer != null) {
                actDancer.SendMessage("StartDancer");
            }

            if (this.isIntroduction) {
                // Culling is turned off so the introduction animation keeps playing off screen.
                animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                animator.Play("Introduction");
                var introduction = go.AddComponent<Introduction>();
                introduction.SetAnimator(animator);
                go.AddComponent<PlaySE>();
            }

            var modifier = go.GetComponent<SADanceBaseModifier>();
            // Every new dancer starts with its modifier hidden.
            modifier.isHidden = true;

            go.AddComponent<FaceTrackTouch>();

            dancerList.Add(go);
        }
        // Assigned only after every instance exists, so observers never see a half-built group.
        dancersWork = dancerList.ToArray();
        this.ModifyDancers(characterKey, dancersWork);
    }


    /// <summary>
    /// The main prefab's specializer can dictate the group size by returning a positive number;
    /// otherwise cases 0 gives 1 dancer, 1 and 3 give 2, and 2, 4 and 5 give 3. Example: offset 9,
    /// remainder 3, two dancers. Any other remainder falls back to one.
    /// </summary>
    protected int GetNumberOfDancer(GameObject main) {
        {
            var specializer = GameObjectUtility.GetSpecializerController(main);
            int number = specializer.OnSetNumber(offset % NumberOfSpecialFormation);
            if (number > 0) {
                return number;
            }
        }
        switch (offset % NumberOfSpecialFormation) {
            case 0:
                return 1;
            case 1:
            case 3:
                return 2;
            case 2:
            case 4:
            case 5:
                return 3;

        }

        return 1;
    }

    /// <summary>
    /// Removes and returns a random entry, so repeated draws never return the same entry twice;
    /// returns null once the list is empty.
    /// </summary>
    public static object DrawDancer(ArrayList remainderList) {
        if (remainderList.Count == 0) {
            return null;
        }

        int index = UnityEngine.Random.Range(0, remainderList.Count);
        object dancer = remainderList[index];
        remainderList.RemoveAt(index);

        return dancer;
    }

    /// <summary>
    /// Collects candidate backdancers: every loaded prefab except the main prefab object itself,
    /// prefabs marked NonBackdancer and keys not Available. Sub-variant keys such as "key-subName"
    /// count as separate candidates. Writes slot 0 as a side effect, so mDancers must already be
    /// sized.
    /// </summary>
    public ArrayList MakeRemainderList(string mainKey) {
        var remainderList = new ArrayList();

        mDancers[0] = dancersHash[mainKey] as GameObject;

        foreach (DictionaryEntry entry in dancersHash) {
            string key = entry.Key as string;
            GameObject dancer = entry.Value as GameObject;

            if (dancer == mDancers[0]) {
                continue;
            }
            if (dancer.GetComponent<NonBackdancer>() != null) {
                continue;
            }
            if (RentalDancerManager.sharedInstance.GetDancerStatus(key) != RentalDancerManager.DancerStatus.Available) {
                continue;
            }

            remainderList.Add(dancer);
        }

        return remainderList;
    }

    /// <summary>
    /// A specializer returning true from OnSetAssignment has filled the slots itself. Otherwise
    /// cases 0 to 2 copy the main prefab into every slot. Cases 3 and 4 draw one backdancer and
    /// repeat it in all other slots. Case 5 draws a different one per slot. An empty pool falls
    /// back to the main prefab, e.g. case 5 with three slots and pool [X] gives [main, X, main].
    /// </summary>
    private void AssignDancers(string mainKey, ArrayList remainderList) {
        var specializer = GameObjectUtility.GetSpecializerController(mDancers[0]);
        var assignmentParam = new AssignmentParam(mainKey, this.dancersHash, mDancers, remainderList);
        if (specializer.OnSetAssignment(offset % NumberOfSpecialFormation, assignmentParam)) {
            return;
        }

        switch (offset % NumberOfSpecialFormation) {
        case 0:
        case 1:
        case 2:
            for (int i = 1; i < mDancers.Length; i++) {
                mDancers[i] = dancersHash[mainKey] as GameObject;
            }
            break;
        case 3:
        case 4: {
            GameObject remainderDancer = DrawDancer(remainderList) as GameObject;
            if (remainderDancer == null) {
                remainderDancer = mDancers[0];
            }
            for (int i = 1; i < mDancers.Length; i++) {
                mDancers[i] = remainderDancer;
            }
            break;
        }
        case 5:
            for (int i = 1; i < mDancers.Length; i++) {
                GameObject remainderDancer = DrawDancer(remainderList) as GameObject;
                if (remainderDancer == null) {
                    remainderDancer = mDancers[0];
                }
                mDancers[i] = remainderDancer;
            }
            break;
        }
    }

    /// <summary>
    /// Works on templates before instantiation; slots are scanned in order and the first
    /// OverrideAssignedDancer that returns true ends the scan, so later slots are not consulted.
    /// </summary>
    private void OverrideDancers(string mainKey, ArrayList remainderList) {
        var assignmentParam = new AssignmentParam(mainKey, this.dancersHash, mDancers, remainderList);        

        for (int i = 0; i < mDancers.Length; i++) {
            var component = mDancers[i].GetComponent<OverrideAssignedDancer>();
            if (component == null) {
                continue;
            }
            if (component.OnSetAssignment(offset % NumberOfSpecialFormation, i, assignmentParam)) {
                break;
            }
        }
    }

    private void ModifyDancers(string mainKey, GameObject[] modifiedDancers) {
        // The hook receives a new object[] built from the instances and no remainder pool.
        var assignmentParam = new AssignmentParam(mainKey, this.dancersHash, modifiedDancers.Cast<object>().ToArray(), null);

        for (int i = 0; i < modifiedDancers.Length; i++) {
            var component = modifiedDancers[i].GetComponent<ModifyComponent>();
            if (component == null) {
                continue;
            }
            // As in OverrideDancers, the first component returning true stops the scan.
            if (component.OnModify(offset % NumberOfSpecialFormation, i, assignmentParam)) {
                break;
            }
        }
    }

    /// <summary>
    /// Resets each distinct non-main template once; the main one was reset before sizing. Example:
    /// slots [A,B,B] reset B a single time, and [A,A,A] resets none.
    /// </summary>
    private void ResetValue() {
        var doneList = new List<GameObject>();
        doneList.Add(mDancers[0]);

        for (int i = 1; i < mDancers.Length; i++) {
            if (doneList.Contains(mDancers[i])) {
                continue;
            }
            doneList.Add(mDancers[i]);

            var specializer = GameObjectUtility.GetSpecializerController(mDancers[i]);
            specializer.OnReset();
        }
    }

    protected void PlaceDancers(bool enabledFaceToFace) {
        {
            var specializer = GameObjectUtility.GetSpecializerController(dancersWork[0]);
            // The first instance's specializer may place the whole group itself and skip the
            // default layouts.
            bool handled = specializer.OnSetPlacement(offset % NumberOfSpecialFormation, dancersWork);
            if (handled) {
                return;
            }
        }

        Vector3 position = Vector3.zero;
        // Face-to-face is a coin flip that only counts when the dance allows it, and only case 3
        // uses it.
        bool isFaceToFace = (UnityEngine.Random.Range(0, 100) < 50) & enabledFaceToFace;

        switch (offset % NumberOfSpecialFormation) {
        case 0:
        case 2:
        case 4:
        case 5:
        {
            // Triangular layout: row k holds k dancers, rows sit space.y·√3/2 apart in z, and each
            // row is centred on x = 0. With space (1,1) three dancers land at (0,0,0),
            // (-0.5,0,0.866) and (0.5,0,0.866).
            int rowSize = 1;
            int numInRow = 0;
            for (int i = 0; i < dancersWork.Length; i++) {
                dancersWork[i].transform.position = position;

                position.x += space.x;
                ++numInRow;

                if (numInRow >= rowSize) {
                    position.z = this.space.y * Mathf.Sqrt(3f) /2 * rowSize;
                    position.x = -this.space.x * 0.5f * rowSize;
                    ++rowSize;
                    numInRow = 0;
                }
            }
            break;
        }
        case 1:
        case 3:
        {
            // Two dancers stand space.x apart, centred on x = 0; only the first two instances are
            // placed.
            position.x = -this.space.x * 0.5f;
            for (int i = 0; i < 2; i++) {
                dancersWork[i].transform.position = position;
                position.x += space.x;

                if (offset % NumberOfSpecialFormation == 3) {
                    if (isFaceToFace) {
                        // Yaw 90 turns the left dancer toward +x and yaw 270 turns the right one
                        // toward -x, so they face each other.
                        dancersWork[i].transform.rotation = Quaternion.Euler (0, 90 + 180 * i, 0);
                    }
                }
            }
            break;
        }
        }
    }
    
	protected void PrepareDancers() {
        // Resets the shared appearance count before any dancer prepares.
        AppearanceBase.ResetCount();
        if (!this.isIntroduction) {
            for (int i = 0; i < this.dancersWork.Length; i++) {
                // On the first build each appearance starts paused.
                if (isFirst) {
                    var appearance = dancersWork [i].GetComponent<AppearanceBase> ();
                    appearance.isPause = true;
                }
                // DontRequireReceiver lets dancers without a Prepare handler pass silently.
                dancersWork[i].SendMessage("Prepare", SendMessageOptions.DontRequireReceiver);
            }
        }
        else {
            for (int i = 0; i < this.dancersWork.Length; i++) {
                dancersWork[i].SendMessage("Skip", SendMessageOptions.DontRequireReceiver);
            }
            // The introduction skips each dancer's own appearance and instead pauses the camera
            // path.
            this.SendMessage("PauseInCameraPath");
        }
        this.SendMessage("PrepareCamera");
    }

    private void SetLine() {
    }

    /// <summary>
    /// Same triangular layout as the default PlaceDancers branch, without the specializer hook.
    /// </summary>
    private void SetTriangle() {
        int rowSize = 1;
        int numInRow = 0;
        Vector3 position = Vector3.zero;
        for (int i = 0; i < dancersWork.Length; i++) {
            dancersWork[i].transform.position = position;
            position.x += this.space.x;

            ++numInRow;
            if (numInRow >= rowSize) {
                position.z = this.space.y * Mathf.Sqrt(3.0f)/2 * rowSize;
                position.x = -this.space.x * 0.5f * rowSize;

                ++rowSize;
                numInRow = 0;
            }
        }
    }

    private void SetCircle() {
    }

    private void SetHexagon() {
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount does not shrink during the loop
    /// and every index stays valid.
    /// </summary>
    private void DestroyEffects() {
        for (int i = 0; i < rootEffect.transform.childCount; ++i) {
            GameObject.Destroy(rootEffect.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Spawns one appearance effect for each of the first three dancers at most, under the
    /// persistent effect root rather than this object, so DestroyChildren leaves effects alone. A
    /// dancer with an OverrideAppearanceEffect uses its prefab, position offset and rotation
    /// instead of the shared random effect. Only the first dancer's override picks the sound, which
    /// plays once.
    /// </summary>
    private void SetEffect() {
        DestroyEffects();

        int numberOfEffects = Mathf.Min(dancersWork.Length, 3);

        int randomIndex = UnityEngine.Random.Range(0, effects.Length);
        GameObject randomEffect = effects[randomIndex];
        var seID = SEManager.SEID.Appearance;

        for (int i = 0; i < numberOfEffects; i++) {
            var rotation = Quaternion.Euler(-90, 0, 0);
            var position = Vector3.zero;

            var appearanceEffect = randomEffect;
            var overrideAppearanceEffect = dancersWork[i].GetComponent<OverrideAppearanceEffect>();
            if (overrideAppearanceEffect != null && overrideAppearanceEffect.appearance != null)
            {
                appearanceEffect = overrideAppearanceEffect.appearance;
                position = overrideAppearanceEffect.position;
                rotation = Quaternion.Euler(overrideAppearanceEffect.rotation);

                if (i == 0)
                {
                    seID = overrideAppearanceEffect.seID;
                }
            }

            GameObject effect = GameObject.Instantiate(appearanceEffect
                , (dancersWork[i].transform.position + position)
                , rotation) as GameObject;

            effect.transform.parent = rootEffect.transform;
        }

        SEManager.sharedInstance.SendMessage("Play", seID);
    }

    private void SwitchBand(string mode) {
        // Switching needs both sources; with fewer, nothing changes.
        if (dataSources == null || dataSources.Length < 2) {
            return;
        }
        foreach (var dancer in dancersWork) {
            var modifier = dancer.GetComponent<SABaseModifier>();
            if(modifier == null)continue;

            // Modes other than "Low" and "Hi" leave each source unchanged.
            if (mode == "Low") {
                modifier.SetSource(dataSources[0]);
            } else if (mode == "Hi") {
                modifier.SetSource(dataSources[1]);
            }
        }
    }

    private void BeatPreset(string preset) {
        foreach (var dancer in dancersWork) {
            var modifier = dancer.GetComponent<SADanceBaseModifier>();
            if (modifier == null) continue;

            // Unknown preset names leave the modifier's values untouched.
            switch (preset) {
            case "Preset #1":
                modifier.timesEveryUpdate = 0;
                modifier.deceleration = 0;
                modifier.decelerationLowerLimit = 0.0f;
                break;
            case "Preset #2":
                modifier.timesEveryUpdate = 8;
                modifier.deceleration = 0.03f;
                modifier.decelerationLowerLimit = 0.9f;
                break;
            case "Preset #3":
                modifier.timesEveryUpdate = 32;
                modifier.deceleration = 0.03f;
                modifier.decelerationLowerLimit = 0.9f;
                break;
            default:
                break;
            }
        }
    }

    /// <summary>
    /// A new song starts every dancer in the Dancing condition again.
    /// </summary>
    private void ResetCondition() {
        foreach (var dancer in dancersWork) {
            dancer.GetComponent<Animator>().SetInteger("condition", (int)DanceCondition.Dancing);
        }
    }

    private void ChangeCondition() {
        foreach (var dancer in dancersWork) {
            var animator = dancer.GetComponent<Animator>();
            int cond = animator.GetInteger("condition");
            // Toggles between 0 and 1; any nonzero value becomes 0, e.g. 2 becomes 0.
            cond = (cond == 0) ? 1 : 0;
            animator.SetInteger("condition", cond);
        }
    }
}
