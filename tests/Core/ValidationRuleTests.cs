/*
 * Validates rows of a reading table against mandatory, compare and limit rules, and looks rules up
 * through a ValidationManager. TableHost maps each rule's property to the table column of the same
 * name. Reading adds a one-day row and turns null arguments into DBNull. The tests then check
 * whether each row yields Failed, Passed or Indeterminate.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Validation;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    public class ValidationRuleTests
    {
        private static readonly DateTime Jan1 = new DateTime(2024, 1, 1);
        /// <summary>
        /// Each test gets a fresh table, because xUnit creates a new instance for every test, so
        /// rows from one test never reach another.
        /// </summary>
        private readonly DataTable _readings = new DataTable(CoreTestTypes.Read);

        /// <summary>
        /// Screen host of a reading table whose columns carry the property names.
        /// </summary>
        private class TableHost : IValidationHost
        {
            private readonly DataTable _table;
            public TableHost(DataTable table) { _table = table; }
            /// <summary>
            /// The column is found by the property definition's name. A name with no matching
            /// column gives a null column, because DataColumnCollection's indexer returns null for
            /// it.
            /// </summary>
            public DbColRef GetOrdinal(GetOrdinalArgs args) { return new DbColRef(_table.Columns[args.PropDef.Name]); }
            public string ValidatorName { get { return "test"; } }
        }

        public ValidationRuleTests()
        {
            CoreTestTypes.Apply();
            _readings.Columns.Add("START_DATETIME", typeof(DateTime));
            _readings.Columns.Add("END_DATETIME", typeof(DateTime));
            _readings.Columns.Add("OIL_VOL", typeof(decimal));
            _readings.Columns.Add("GROSS_VOL", typeof(decimal));
        }

        private DataRow Reading(DateTime start, object oil, object gross)
        {
            // Null arguments are stored as DBNull, which the rules below treat as a missing value.
            return _readings.Rows.Add(start, start.AddDays(1), oil ?? DBNull.Value, gross ?? DBNull.Value);
        }

        [Fact]
        public void MandatoryValueFailsWhenMissingInsideTheWindowOnly()
        {
            var rule = new ExistsValidation(new TableHost(_readings), "M1", CoreTestTypes.Meter,
                CoreTestTypes.Read, "OIL_VOL", ValidationLevel.Error, Jan1, Jan1.AddDays(10));

            // The window runs from Jan1 to day 10. A day-2 row without oil fails and one with oil
            // passes, while a row starting on day 10 gives Indeterminate rather than Failed.
            Assert.Equal(ValidationResultType.Failed, rule.Validate(Reading(Jan1.AddDays(2), null, 5m)).ResultType);
            Assert.Equal(ValidationResultType.Passed, rule.Validate(Reading(Jan1.AddDays(2), 4m, 5m)).ResultType);
            Assert.Equal(ValidationResultType.Indeterminate, rule.Validate(Reading(Jan1.AddDays(10), null, 5m)).ResultType);
        }

        [Fact]
        public void CompareRuleFailsWithAMessageWhenTheOperatorDoesNotHold()
        {
            var rule = new CompareValidation(new TableHost(_readings), "M1", CoreTestTypes.Meter,
                CoreTestTypes.Read, "OIL_VOL", "GROSS_VOL", CompareOperator.LessThanOrEqualTo, ValidationLevel.Warning);

            // Oil 6 against gross 5 breaks less-than-or-equal, so the rule fails with a message
            // naming GROSS_VOL. Equal values pass, and a missing gross value gives Indeterminate.
            var failed = rule.Validate(Reading(Jan1, 6m, 5m));
            Assert.Equal(ValidationResultType.Failed, failed.ResultType);
            Assert.Contains("GROSS_VOL", failed.Message);
            Assert.Equal(ValidationResultType.Passed, rule.Validate(Reading(Jan1, 5m, 5m)).ResultType);
            Assert.Equal(ValidationResultType.Indeterminate, rule.Validate(Reading(Jan1, 5m, null)).ResultType);
        }

        [Fact]
        public void LimitRuleAppliesToItsTargetProperty()
        {
            var rule = new LimitValidation();
            // This rule is set up through Configure rather than a constructor, and its target is
            // OIL_VOL, so HIGH does not apply.
            rule.Configure(new TableHost(_readings), "M1", CoreTestTypes.Meter, "L1",
                CoreTestTypes.Read, "OIL_VOL", ValidationLevel.Error, Jan1, Jan1.AddDays(10));

            Assert.True(rule.AppliesToTargetProperty("OIL_VOL"));
            Assert.False(rule.AppliesToTargetProperty("HIGH"));
        }

        [Fact]
        public void RulesAreFoundByItemTransactionTypeAndProperty()
        {
            var manager = new ValidationManager(new TableHost(_readings));
            manager.Add(new ExistsValidation(new TableHost(_readings), "M1", CoreTestTypes.Meter,
                CoreTestTypes.Read, "OIL_VOL", ValidationLevel.Error, Jan1, Jan1.AddDays(10)));

            // The one rule is found both by item and transaction type alone and with the property
            // name added.
            Assert.Single(manager.GetValidations("M1", CoreTestTypes.Read));
            Assert.Single(manager.GetValidations("M1", CoreTestTypes.Read, "OIL_VOL"));
        }
    }
}
