// Replacement of the game's astrology web service, which can't be reached from here.
// POST /astrology/ with a UserInfos body (month 1..12) answers the sun, moon and ascendant signs
// (tropical zodiac) as the first three letters of their English names, and the animal of the
// birth date's Chinese-calendar year.
const http = require("http");
const { Origin, Horoscope } = require("circular-natal-horoscope-js");
const cityTimezones = require("city-timezones");

const ANIMALS = ["Rat", "Ox", "Tiger", "Rabbit", "Dragon", "Snake", "Horse", "Goat", "Monkey", "Rooster", "Dog", "Pig"];

function signCode(key) {
  return key.charAt(0).toUpperCase() + key.slice(1, 3);
}

// The Chinese year that holds the date, named by the Gregorian year it starts in; 1984 was a Rat.
function chineseSign(year, month, day) {
  const date = new Date(Date.UTC(2000, month - 1, day));
  date.setUTCFullYear(year);
  const parts = new Intl.DateTimeFormat("en-u-ca-chinese", { timeZone: "UTC", year: "numeric" }).formatToParts(date);
  const relatedYear = Number(parts.find((part) => part.type === "relatedYear").value);
  return ANIMALS[(((relatedYear - 1984) % 12) + 12) % 12];
}

function astrology(user) {
  const city = cityTimezones
    .lookupViaCity(String(user.city))
    .find((found) => found.iso2.toUpperCase() === String(user.country).toUpperCase());
  if (!city) {
    return [404, { error: "unknown city: " + user.city + ", " + user.country }];
  }
  const origin = new Origin({
    year: user.year,
    month: user.month - 1,
    date: user.day,
    hour: user.hour,
    minute: user.minute,
    latitude: city.lat,
    longitude: city.lng,
  });
  const horoscope = new Horoscope({ origin, zodiac: "tropical" });
  return [200, {
    sun: signCode(horoscope.SunSign.key),
    moon: signCode(horoscope.CelestialBodies.moon.Sign.key),
    first_house: signCode(horoscope.Ascendant.Sign.key),
    chinese_sign: chineseSign(user.year, user.month, user.day),
  }];
}

function isUserInfos(user) {
  return user !== null && typeof user === "object" && typeof user.city === "string" && typeof user.country === "string"
    && ["day", "month", "year", "hour", "minute"].every((field) => Number.isInteger(user[field]));
}

const server = http.createServer((request, response) => {
  let body = "";
  request.on("data", (chunk) => (body += chunk));
  request.on("end", () => {
    let status = 404;
    let reply = { error: "not found" };
    if (request.method === "POST" && request.url === "/astrology/") {
      try {
        const user = JSON.parse(body);
        [status, reply] = isUserInfos(user) ? astrology(user) : [400, { error: "expected UserInfos JSON" }];
      } catch (e) {
        // Not JSON, or a date that the library can't compute.
        [status, reply] = [400, { error: e.message }];
      }
    }
    response.writeHead(status, { "Content-Type": "application/json" });
    response.end(JSON.stringify(reply));
  });
});

server.listen(Number(process.env.PORT) || 8642, "127.0.0.1");
