namespace Wintellect.PowerCollections
{
    /// <summary>
    /// A binary predicate is a function that takes two values and returns true or false.
    /// </summary>
    /// <typeparam name="T">The first and second parameter type of the function.</typeparam>
    /// <param name="item1">The first parameter value.</param>
    /// <param name="item2">The second parameter value.</param>
    /// <returns>True or false based on the predicate function.</returns>
    public delegate bool BinaryPredicate<T>(T item1, T item2);
}
