/*
 * Data component that carries no fields, so only its type can mark a composition.
 */
using solnerex.core.data.composition;

namespace phoenix.renderer.configData
{

    public class ZoomedCardConfig : DataComponent
    {

    }
}
