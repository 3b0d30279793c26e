// Stand-in for the CnControls on-screen controls package (namespace CnControls).
// This is a plain stand-in written for this project: the game only writes `using CnControls;` and calls nothing
// in it, so the namespace holds one empty type that makes the namespace exist in the stubs assembly.
namespace CnControls
{
    /// <summary>
    /// Empty holder: a namespace with no public type does not exist for a referencing project.
    /// </summary>
    public static class CnControlsNamespaceHolder
    {
    }
}
