/*
 * Abstract IRules base that gives each instance one BaseValidation and hands Validate and IsValid
 * to it, so rules registered on Validation are what both calls run.
 */
using System.Collections.Generic;
using Bralavia.Business.Terminals.UseCases.Validators;

namespace Bralavia.Business.Terminals.UseCases.Interfaces
{
	public abstract class Rules<T> : IRules<T>
	{
        private readonly BaseValidation<T> _validation;
        public BaseValidation<T> Validation{get {return _validation; }}
		
		public Rules()
		{
			_validation = new BaseValidation<T>();
		}

		public void Configure()
        {
        }

		public IEnumerable<ValidationResult> Validate(T entity)
		{
			return Validation.Validate(entity);
		}
	
		public bool IsValid(T entity)
		{
			return Validation.IsValid(entity);
		}
	}
}
