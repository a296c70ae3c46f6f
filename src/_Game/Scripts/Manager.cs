/*
 * One shared input actions instance, created once and reachable from any script.
 */
namespace _Game.Scripts
{
    public static class Manager
    {
        public static readonly MainActions Input = new MainActions();
    }
}
