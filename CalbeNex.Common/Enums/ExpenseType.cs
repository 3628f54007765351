/*
 * Codes expense kinds with explicit, out-of-order values.
 */
namespace CalbeNex.Common.Enums
{
    public enum ExpenseType
    {
        Meals_Entertainment = 1,
        Lodging = 2,
        Transportation = 4,
        Per_Diem_Meals_and_Lodging = 8,
        Mileage = 16,
        Other_Business_Expense = 32,
        /// <summary>
        /// The first six values are single bits, but 33 equals 32 plus 1, so a bit test for
        /// Other_Business_Expense also matches In_Town_Meals.
        /// </summary>
        In_Town_Meals = 33,
        Out_Of_Town_Meals = 34,
        Per_Diem_Meals = 35,
        Per_Diem_Lodging = 36,
        Swedish_Mileage = 79,
        Exp_Import = 37,
        Client_Travel_Mileage = 66,
        Corporate_Travel_Mileage = 69,
        Per_Diem = 80,
        India_2_Wheeler = 87,
        India_4_Wheeler = 88,
        Danish_Mileage = 89,
        UK_Mileage = 90
    }
}
