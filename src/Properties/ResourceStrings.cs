namespace Ixribex.Wlsc.Properties
{
    public enum ResourceStrings
    {
        Dialog_OpenNewScreenImage,
        Generic_ImageFiles,
        Generic_CustomScreen,
    }
}
