/*
 * Contract with a single asynchronous call that saves an expense create DTO.
 */
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Expense;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    public interface IExpenseService
    {
        Task SaveExpenseAsync(ExpenseCreateDto expense);
    }
}
