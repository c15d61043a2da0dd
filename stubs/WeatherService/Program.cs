// Stand-in for the weather SOAP server: serves Service1.asmx's Get_weather from weather.txt beside it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using SoapCore;

namespace WeatherService
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public class Service1
    {
        // The reply is '&'-separated: type, °F, humidity, "<mph> mph <direction>", five forecasts of
        // type, low, high and date (counted from today), and the location's name. A location with no
        // row gets an empty reply.
        [OperationContract(Action = "http://tempuri.org/Get_weather")]
        public string Get_weather(string loc)
        {
            string[] row = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "weather.txt"))
                .Where(line => !line.StartsWith('#'))
                .Select(line => line.Split(';'))
                .FirstOrDefault(fields => string.Equals(fields[0], loc, StringComparison.OrdinalIgnoreCase));
            if (row == null)
                return "";
            var reply = row[1..4].Append($"{row[4]} mph {row[5]}").ToList();
            for (int day = 0; day < 5; day++)
                reply.AddRange(row[(6 + 3 * day)..(9 + 3 * day)].Append(DateTime.Today.AddDays(day).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            reply.Add(row[0]);
            return string.Join("&", reply);
        }
    }

    public static class WeatherServer
    {
        // Listens on http://127.0.0.1:1145 unless --urls says otherwise.
        public static WebApplication Create(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:1145");
            builder.Services.AddSoapCore();
            builder.Services.AddSingleton<Service1>();
            WebApplication app = builder.Build();
            ((IApplicationBuilder)app).UseSoapEndpoint<Service1>("/Service1.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
            return app;
        }

        public static void Main(string[] args) => Create(args).Run();
    }
}
