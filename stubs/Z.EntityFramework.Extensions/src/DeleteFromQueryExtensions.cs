// Stand-in for the DeleteFromQuery extensions of Z.EntityFramework.Extensions (not served by any
// registry here). They sit in System.Data.Entity, a namespace their callers already import.
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace System.Data.Entity
{
    /// <summary>
    /// Deletes the rows an EF6 query selects, at once: the matching entities are loaded into the
    /// query's context, marked deleted and saved.
    /// </summary>
    public static class DeleteFromQueryExtensions
    {
        /// <summary>
        /// Deletes the rows the query selects and returns how many were deleted. The save also
        /// writes any other pending change of the same context.
        /// </summary>
        public static int DeleteFromQuery<T>(this IQueryable<T> query) where T : class
        {
            ObjectContext context = GetObjectContext(query);
            var entities = query.ToList();
            foreach (var entity in entities)
            {
                context.DeleteObject(entity);
            }
            context.SaveChanges();
            return entities.Count;
        }

        /// <summary>
        /// Asynchronous form of <see cref="DeleteFromQuery{T}(IQueryable{T})"/>.
        /// </summary>
        public static async Task<int> DeleteFromQueryAsync<T>(this IQueryable<T> query) where T : class
        {
            ObjectContext context = GetObjectContext(query);
            var entities = await query.ToListAsync();
            foreach (var entity in entities)
            {
                context.DeleteObject(entity);
            }
            await context.SaveChangesAsync();
            return entities.Count;
        }

        /// <summary>
        /// The context behind an EF6 query: its expression starts at the entity set's ObjectQuery.
        /// </summary>
        private static ObjectContext GetObjectContext(IQueryable query)
        {
            Expression expression = query.Expression;
            while (expression is MethodCallExpression call)
            {
                expression = call.Object ?? call.Arguments[0];
            }
            if ((expression as ConstantExpression)?.Value is ObjectQuery objectQuery)
            {
                return objectQuery.Context;
            }
            throw new NotSupportedException("DeleteFromQuery needs an Entity Framework query.");
        }
    }
}
