// Stand-in for the namespaces of Unity's scene manager and of the GameSparks backend SDK that
// src/CharController.cs names; nothing in them is called. An empty namespace exists only in the
// assembly that declares it, so this file is compiled into the game's assembly.
namespace UnityEngine.SceneManagement
{
}

namespace GameSparks.Api.ResponseBuilders
{
}

namespace GameSparks.Api.Requests
{
}

namespace GameSparks.Api.Responses
{
}

namespace GameSparks.Api.Messages.Helpers
{
}

namespace GameSparks.Core
{
}

namespace GameSparks.Platforms
{
}
