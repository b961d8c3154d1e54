/*
 * Action kinds are numbered from 1, so default(ActionType), which is 0, matches no member.
 */
namespace Planet.Enums {
    public enum ActionType {
        Click = 1,
        HoldStart = 2,
        HoldFinish = 3,
        ChangeWeapon = 4,
    }
}
