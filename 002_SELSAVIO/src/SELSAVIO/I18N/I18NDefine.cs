using System.Collections.Generic;

namespace SELSAVIO.I18N
{
    /// <summary>
    /// The values that fill an i18n text's #{name} placeholders (I18n.T).
    /// </summary>
    public class I18NDefine : Dictionary<string, object>
    {
    }
}
