/*
 * Skin ids in declaration order: 24 members numbered 0 to 23. Inserting or reordering one
 * renumbers every later skin.
 */
namespace Planet.Enums {
    public enum Skin {
        Red,
        Sensei,
        Military,
        Pirate,
        Cop,
        EagleEye,
        Flash,
        Bee,
        Robo,
        Tux,
        Emily,
        Diana,
        Jessica,
        Victoria,
        Rachel,
        Jennifer,
        Lily,
        Mary,
        Caroline,
        Vanessa,
        Vampire,
        Zombie,
        King,
        Queen
    }
}
