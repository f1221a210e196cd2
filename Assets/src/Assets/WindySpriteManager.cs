/*
 * Scene component that copies its inspector wind settings (speed, constant strength, side wave,
 * amplitude, direction) onto the shared WindySpriteHelper material every frame. Awake stores the
 * instance in a static field and caches the shader property IDs that Update then uses.
 */
using UnityEngine;

namespace Assets {
  public class WindySpriteManager : MonoBehaviour {
    public static WindySpriteManager instance;

    public float speed = 3;
    public float constantStrength = 0;
    public float sideWave = 1;
    public float amplitude = 1;
    public Vector3 windDirection = new Vector3(1, 0, 0);

    private int idSpeed;
    private int idConstantStrength;
    private int idSideWave;
    private int idAmplitude;
    private int idWindDirection;
    
    void Awake() {
      // The static reference points at whichever manager ran Awake last.
      instance = this;
      // Property IDs are looked up once, so Update avoids hashing the names every frame.
      idSpeed = Shader.PropertyToID("_speed");
      idConstantStrength = Shader.PropertyToID("_constantStrength");
      idSideWave = Shader.PropertyToID("_sideWave");
      idAmplitude = Shader.PropertyToID("_amplitude");
      idWindDirection = Shader.PropertyToID("_windDirection");
    }

    /// <summary>
    /// Writes every frame, so inspector changes during play take effect immediately. It also
    /// affects every object using the shared material.
    /// </summary>
    void Update() {
      Material material = WindySpriteHelper.getDefaultMaterial();
      material.SetFloat(idSpeed, speed);
      material.SetFloat(idConstantStrength, constantStrength);
      material.SetFloat(idSideWave, sideWave);
      material.SetFloat(idAmplitude, amplitude);
      material.SetVector(idWindDirection, windDirection);
    }
  }
}
