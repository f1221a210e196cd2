/*
 * Contract for a car that can be given a CarProperties value.
 */
namespace Assets.Code {
  public interface ICarWithSettableProperties {
    void setCarProperties(CarProperties props);
  }
}
