/*
 * Resolves a FluentValidation validator from the service provider and turns its failures into a
 * flat list of error code and message pairs.
 */
using FluentValidation;
using Bellavex.Restaurant.Entity.Common.Result;
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Core
{
    public class ValidatorManager
    {
        private readonly IServiceProvider _service;

        public ValidatorManager(IServiceProvider service)
        {
            _service = service;
        }

        private T Get<T>() where T : IValidator
        {
            // GetService returns null for an unregistered type, so the cast passes null through
            // and the later Validate call then throws.
            return (T)_service.GetService(typeof(T))!;
        }

        /// <summary>
        /// Returns an empty list, never null, when validation passes.
        /// </summary>
        public List<ValidationErrorResult> Validate<T>(dynamic data) where T : IValidator
        {
            var validator = Get<T>();
            var errors = new List<ValidationErrorResult>();

            var result = validator.Validate(data);

            if (!result.IsValid)
                foreach (var error in result.Errors)
                    errors.Add(new ValidationErrorResult()
                    {
                        ValidationType = error.ErrorCode,
                        ValidationMessage = error.ErrorMessage
                    });

            return errors;
        }
    }
}
