/*
 * Lists three ways of setting up islands: by offset, window or fence.
 */
namespace braraVia.Analyse
{
    public enum IslandSettingsType
    {
        UsingOffset = 0,
        UsingWindow,
        UsingFence
    }
}
