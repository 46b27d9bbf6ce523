/*
 * Declares an empty class with no members.
 */
using SolmedexLibrary;

namespace MeltaRa.Models
{
    class Converters
    {
    }
}
