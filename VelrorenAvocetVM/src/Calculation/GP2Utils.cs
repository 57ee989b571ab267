/*
 * Contracts for configurable calculators. A template holds a named function with its variable and
 * coefficient names, evaluates it to a nullable double, and builds a description. An instance
 * binds a template to an item with its own variables, coefficients, ratios, product and output
 * unit. It has date bounds through IDateBoundedEntity and returns its result as a ReturnValue of
 * UnitValue.
 */
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    public interface ICalculatorInstance : IDateBoundedEntity
    {
        ICalculatorTemplate Template { get; }
        string Id { get; }
        string ItemId { get; }
        string PropertyClass { get; set; }
        string Product { get; set; }
        string OutputUom { get; }
        string Description { get; }
        CalculatorVariableCollection Variables { get; }
        CalculatorCoefficientCollection Coefficients { get; }
        ReturnValue<UnitValue> Calculate();
        CalculatorRatios CalRatios { get; }
        bool HasValidInput();
    }

    public interface ICalculatorTemplate
    {
        string Name { get; }
        string Function { get; }
        ReadOnlyList<string> VariableNames { get; }
        ReadOnlyList<string> CoefficientNames { get; }
        int CoefficientScale { get; }
        double? Calculate(CalculatorCoefficientCollection coefficients, CalculatorVariableCollection variables);
        string GetDescription(CalculatorCoefficientCollection coefficients);
    }
}
