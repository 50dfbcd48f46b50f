/*
 * Empty public class with no members or behaviour.
 */
namespace TpEntityInterfacesStd
{
    public class Class1
    {
    }
}
