using System;
using System.Collections.Generic;

namespace OnlineModel
{
    public class CommonModel
    {
    }
}
