/*
 * Names the screens a DefaultScreen can be, stored as a byte.
 */
namespace Assets.Code.Screens.enums {
  public enum ScreensEnum : byte {
    WorldSelect, WorldUnlock, BuyCoins
  }
}
