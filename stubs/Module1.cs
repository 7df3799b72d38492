// Stand-in for the hidden-string helper: nothing is decoded, each string is used as it stands.
namespace Obsalin;

public static class Module1
{
    public static string SERT(string text, int key) => text;
}
