// Stand-in for SubjectNerd's editor attribute that draws an array as a reorderable list.
namespace SubjectNerd.Utilities
{
    public class ReorderableAttribute : System.Attribute
    {
    }
}
