namespace com.beltelor.LORVARELLib.Components.Interfaces {
  // The Unity messages a MonoBehaviour declares, so that they are written public and not misspelt.
  public interface IMB_Awake { void Awake(); }
  public interface IMB_Start { void Start(); }
  public interface IMB_OnEnable { void OnEnable(); }
  public interface IMB_OnDisable { void OnDisable(); }
  public interface IMB_Update { void Update(); }
}
