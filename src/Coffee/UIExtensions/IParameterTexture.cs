using UnityEngine;

namespace Coffee.UIExtensions
{
    /// <summary>
    /// Interface of parameter texture interface.
    /// </summary>
    public interface IParameterTexture
    {
        /// <summary>
        /// Implementers expose a shared ParameterTexture through ptex. parameterIndex is settable,
        /// ptex is read-only.
        /// </summary>
        int parameterIndex{ get; set; }
        ParameterTexture ptex{ get; }
    }
}
