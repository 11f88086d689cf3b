// Stand-in for UIEffect (Coffee.UIExtensions): ParameterTexture, the shared texture holding effect
// parameters, named by the game's IParameterTexture. Nothing uses it here; only the type is needed.

namespace Coffee.UIExtensions
{
    public class ParameterTexture
    {
    }
}
