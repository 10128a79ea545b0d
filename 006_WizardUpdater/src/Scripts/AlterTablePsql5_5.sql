UPDATE data.db_version SET major = 5, minor = 5;
