/*
 * Declares an empty public class with no members or behaviour.
 */
namespace Entity_Framework_Playspace
{
    public class Placeholder
    {
    }
}
