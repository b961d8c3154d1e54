/*
 * Hooks a pooled object receives when taken from and put back into its pool; ISoundSourceView
 * extends it.
 */
namespace Planet.Tools.Pool
{
    public interface IPoolable 
    {
        void OnGetFromPool();

        void OnPutToPool();
    }
}
