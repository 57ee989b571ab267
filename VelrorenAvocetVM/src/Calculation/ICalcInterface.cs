/*
 * Contracts for row calculators. Liquid and gas calculators compute one meter read row from a
 * source column, the previous and next reads and analysis rows, and return CalcResultInfo. Strap
 * calculators derive a tank's volume or level from strap tables and report into the given result.
 */
using System.Data;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Calculation
{
    public interface ILiquidCalculator
    {
        Core.CalcResultInfo CalculateRow(Item meter, string srcColumn, DataRow mtrReadRow, DataRow prevReadRow, DataRow nextReadRow, DataRow oilAnalysisRow, DataRow compAnalysisRow);
    }

    public interface IGasCalculator
    {
        Core.CalcResultInfo CalculateRow(Item meter, string srcColumn, DataRow mtrReadRow, DataRow prevReadRow, DataRow nextReadRow, DataRow gasAnalysisRow, DataRow compAnalysisRow);
    }

    public interface IStrapCalculator
    {
        bool CalculateVolume(Item tank, DataRow row, DataTable strapTable, DataTable strapDetTable, Core.CalcResultInfo result);
        bool CalculateLevel(Item tank, DataRow row, DataTable strapTable, DataTable strapDetTable, Core.CalcResultInfo result);
    }
}
