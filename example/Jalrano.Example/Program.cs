/*
 * Hosts the example: runs Jalrano's scan and startups, then adds dynamic API controllers, session
 * and cookie authentication. It creates the database schema inside a throwaway scope because the
 * context is scoped, then maps controllers.
 */
using Jalrano.DynamicController;
using Jalrano.Example;
using Microsoft.AspNetCore.Authentication.Cookies;

var builder = WebApplication.CreateBuilder(args);
builder.AddJalrano();
builder.Services.AddControllers().AddDynamicWebApi();
builder.Services.AddDistributedMemoryCache();
builder.Services.AddSession();
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie();

var app = builder.Build();
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<ExampleDbContext>().Database.EnsureCreated();
}

app.UseSession();
app.UseAuthentication();
app.MapControllers();
app.Run();
