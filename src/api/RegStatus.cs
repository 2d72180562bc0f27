/*
 * Lists the three registration states: none, valid, and needing an update.
 */
using DalreRel.Desktop.Properties;

namespace DalreRel.Desktop.api
{
    public enum RegStatus
    {
        NONE,
        VALID,
        NEED_UPDATE
    }
}
