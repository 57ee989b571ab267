using System;
using System.Data;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Calculation.Core
{
	/// <summary>
	/// Member order fixes each value's underlying integer, so adding or reordering names would
	/// shift any value already stored or compared as a number.
	/// </summary>
	public enum ComponentMolecule
	{
		H2, N2, CO2, H2S, H2O, He, Ar, O2, CO, C1, C2, C3, IC4, NC4, IC5, NC5, C6, C7, C8, C9, C10, CPlus
	}

	public enum ProductTypes
	{
		CRUDE_OIL,
		GENERALIZED_PRODUCT,
		LUBRICATING_OIL
	}

	/// <summary>
	/// NONE is set to -1 so that US stays at 0 and SI at 1.
	/// </summary>
	public enum UnitS
	{
		NONE = -1,
		US,
		SI
	}

	/// <summary>
	/// Calc interface for all calcs
	/// Don't need to create new interface for each calc as nothing specific there
	/// Concrete calc objects will need a Calculate method, as defined below
	/// </summary>
	public interface ICalc<I, O>
		where I : ICalcInput
		where O : ICalcOutput
	{
		/// <summary>
		/// Results are written into the caller's output object instead of being returned, so the
		/// caller chooses which output instance is filled.
		/// </summary>
		void Calculate(I input, O output);
	}

	public interface ICalcInput
	{
		void ClearValues();
		/// <summary>
		/// Problems are reported into the given CalcResultInfo instead of being returned.
		/// </summary>
		void Validate(CalcResultInfo info);
		DateTime AsOfDate { get; set; }
	}


	public interface ICalcOutput
	{
		void ClearValues();
		/// <summary>
		/// Get-only, so the caller reads run status here but cannot replace the object.
		/// </summary>
		CalcResultInfo Info { get; }
		DateTime AsOfDate { get; set; }
	}

	/// <summary>
	/// All calc wrappers will return a CalcResultInfo object defining the status of the calc run
	/// and any output information that was created as a result of the calc run.
	/// Each calc requires an interface for now until we figure out how to consolidate and make 
	/// a calc wrapper generic enough to encompass the different calc parameter signatures. For
	/// example, for analysis, we need to provide analysis object, analysis+comp analysis and
	/// analysis+comp analysis+componentFractions.
	/// </summary>
	public interface ICalcWrapper
	{
		/// <summary>
		/// Every wrapper variant takes an item, an as-of date and at least one row, and reports
		/// through CalcResultInfo.
		/// </summary>
		CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row);
	}

	public interface IAnalysisCalcWrapper
	{
		CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow readRow, DataRow analysisRow);
	}

	public interface IAnalysisAndCompAnalysisCalcWrapper
	{
		CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow readRow, DataRow analysisRow, DataRow compAnalysisRow);
	}

	public interface IAnalysisPlusCalcWrapper
	{
		CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow readRow, DataRow analysisRow, ComponentFractionDictionary componentFractions);
	}

	public interface IComponentCalcWrapper
	{
		CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, ComponentFractionDictionary componentFractions);
	}
}
