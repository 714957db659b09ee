/*
 * Declares an internal class holding no state, with only an empty parameterless constructor.
 */
namespace RalriZo
{
    class GABItemTEMP
    {
        public GABItemTEMP()
        {
            
        }

    }
}
