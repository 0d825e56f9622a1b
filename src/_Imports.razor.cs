/*
 * Empty component class with no members or rendering of its own.
 */
using Microsoft.AspNetCore.Components;

namespace eInspection.Client
{
    public class _Imports : ComponentBase
    {
    }
}
