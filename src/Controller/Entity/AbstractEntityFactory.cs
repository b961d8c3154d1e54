/*
 * Declares factory methods for enemy views and player controllers.
 */
using Planet.View.Entity;

namespace Planet.Controller.Entity
{
    public abstract class AbstractEntityFactory 
    {
        public abstract IEnemyView CreateEnemy();

        public abstract IPlayerController CreatePlayer();
    }
}
