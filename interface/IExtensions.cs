/*
 * Each method copies a few identifying fields into an anonymous object; LogAndHelperTests finds
 * them in the written JSON entry as nested objects such as User.Email, Order.Reference and
 * OrderItem.ProductID.
 */
namespace PRIVALIN_Interface.IExtensions
{
    /// <summary>
    /// Turns the program's objects into the plain values that a log entry carries.
    /// </summary>
    public static class DLogExtensions
    {
        public static object ToDLogUser(this IEmployee employee)
        {
            // A null employee gives null instead of throwing.
            return employee == null ? null : new { employee.IdEmployee, employee.Email, employee.FirstName, employee.LastName, employee.UserProfile };
        }

        public static object ToDLogOrder(this IOrder order)
        {
            return new { order.id, order.Reference, order.CustomerId, order.Customer, order.orderStatusID };
        }

        public static object ToDLogOrderItem(this IOrderItem orderItem)
        {
            return new { orderItem.id, orderItem.OrderID, orderItem.ProductID, orderItem.CombinationID, orderItem.Description, orderItem.Quantity };
        }
    }
}
