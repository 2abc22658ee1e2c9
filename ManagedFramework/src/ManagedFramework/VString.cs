using CSharpFramework;

namespace ManagedFramework
{
}
