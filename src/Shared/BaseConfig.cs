/*
 * One shared instance per type, replaceable by assignment, as tests do.
 */
namespace Obsalin.Shared;

public static class BaseConfig<T> where T : new()
{
    public static T Current { get; set; } = new T();
}
