// Namespaces that the chat speaker files import; the classes they use are global.
namespace GameMessage.Public
{
}

namespace GameMessage.Private
{
}
