// Placeholder for the Boo.Lang namespace, which two converted scripts name in a using directive
// and use nothing from.
namespace Boo.Lang
{
}
