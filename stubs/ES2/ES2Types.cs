// Replaces Easy Save 2's ES2Types namespace (its type writers): here, the JSON settings every value is written with.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ES2Types
{
    public static class ES2Json
    {
        /// <summary>Public fields are written as well as properties; float infinities and NaN are allowed.</summary>
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            WriteIndented = true
        };
    }
}
