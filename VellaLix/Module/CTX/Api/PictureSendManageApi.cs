using VellaLix.Utils.Serialization;
using VellaLix.Utils.Common;
using Newtonsoft.Json;

using VellaLix.Utils.Status;
using log4net;

namespace VellaLix.Module.CTX.Api
{
}
